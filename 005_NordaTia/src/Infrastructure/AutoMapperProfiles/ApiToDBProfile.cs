/*
 * Registers AutoMapper maps that turn region and security-question API models into local database
 * records. IsSelected and Order are passed to the Ignore extension, and ProfileService sets them
 * itself after each mapping.
 */
using AutoMapper;
using System.Linq;
using Common.DB.Models;
using Common.Infrastructure.Extensions;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Profile;
using NordaTia.DB.Models;
using NordaTia.Models.Profile;

namespace NordaTia.Infrastructure.AutoMapperProfiles
{
    public class ApiToDBProfile : Profile
    {
        public ApiToDBProfile()
        {
            CreateMap<RegionApiModel, CountryDBModel>()
                .Ignore(d => d.IsSelected);

            CreateMap<RegionApiModel, StateDBModel>()
                .Ignore(d => d.IsSelected);

            CreateMap<SecuirityQuestionApiModel, SecurityQuestionDBModel>()
                .Ignore(d => d.Order);
        }
    }
}

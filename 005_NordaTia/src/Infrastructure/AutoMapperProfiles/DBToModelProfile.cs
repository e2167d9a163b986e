/*
 * AutoMapper profile turning Realm records into app models; states and countries both become
 * RegionModel, and security questions map by matching member names.
 */
using AutoMapper;
using Common.Infrastructure.Extensions;
using NordaTia.Api.Models.Message;
using NordaTia.Api.Models.Profile;
using NordaTia.DB.Models;
using NordaTia.Models.Enums;
using NordaTia.Models.Message;
using NordaTia.Models.Profile;

namespace NordaTia.Infrastructure.AutoMapperProfiles
{
    public class DBToModelProfile : Profile
    {
        public DBToModelProfile()
        {
            // IsRead is left unmapped because the stored recipient has no such value.
            CreateMap<RecipientDBModel, RecipientModel>()
                .Ignore(d => d.IsRead);
            CreateMap<StateDBModel, RegionModel>();
            CreateMap<CountryDBModel, RegionModel>();
            CreateMap<SecurityQuestionDBModel, SecuirityQuestionModel>();
        }
    }
}

/*
 * AutoMapper profile for the reverse direction, turning app models into Realm records; one
 * RegionModel type feeds both StateDBModel and CountryDBModel.
 */
using NordaTia.DB.Models;
using NordaTia.Models.Message;
using NordaTia.Models.Profile;

namespace NordaTia.Infrastructure.AutoMapperProfiles
{
    public class ModelToDBProfile : AutoMapper.Profile
    {
        public ModelToDBProfile()
        {
            CreateMap<RecipientModel, RecipientDBModel>();
            CreateMap<RegionModel, StateDBModel>();
            CreateMap<RegionModel, CountryDBModel>();
        }
    }
}

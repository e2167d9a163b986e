/*
 * Declares AutoMapper maps from the location and user app models to their database models, with
 * the user map handling its Avatar and IsLoggedIn members specially instead of copying them by
 * name.
 */
using AutoMapper;
using Common.DB.Models;
using Common.Infrastructure.Extensions;
using Common.Models;

namespace Common.Infrastructure.AutoMapperProfiles
{
    public class ModelToDBProfile : Profile
    {
        public ModelToDBProfile()
        {
            CreateMap<LocationModel, LocationDBModel>();

            CreateMap<UserModel, UserDBModel>()
                .Ignore(db => db.Avatar)
                .ForMember(db => db.IsLoggedIn, src => true);
        }
    }
}

/*
 * Declares AutoMapper maps from the location and user database models to their app models,
 * matching members by name.
 */
using AutoMapper;
using Common.DB.Models;
using Common.Models;

namespace Common.Infrastructure.AutoMapperProfiles
{
    public class DBToModelProfile : Profile
    {
        public DBToModelProfile()
        {
            CreateMap<LocationDBModel, LocationModel>();

            CreateMap<UserDBModel, UserModel>();
        }
    }
}

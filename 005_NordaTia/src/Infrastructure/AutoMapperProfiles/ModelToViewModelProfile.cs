using AutoMapper;
using Common.Infrastructure.Extensions;
using Common.Models;
using Common.UI.ViewModels.SelectLocation;

namespace NordaTia.Infrastructure.AutoMapperProfiles
{
    /// <summary>
    /// Maps app models to the list items Common.UI's view models build from them.
    /// </summary>
    public class ModelToViewModelProfile : Profile
    {
        public ModelToViewModelProfile()
        {
            // The location list (SelectLocationViewModel) shows each location's Id and Name.
            CreateMap<LocationModel, SelectLocationItemViewModel>();
        }
    }
}

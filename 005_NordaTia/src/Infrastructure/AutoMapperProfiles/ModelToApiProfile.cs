/*
 * AutoMapper profile turning app models into API request models, mostly by matching member names,
 * with three members set explicitly.
 */
using System;
using System.Linq;
using AutoMapper;
using Common.Infrastructure.Extensions;
using NordaTia.Api.Models.Message;
using NordaTia.Api.Models.Profile;
using NordaTia.Models.Enums;
using NordaTia.Models.Message;
using NordaTia.Models.Profile;

namespace NordaTia.Infrastructure.AutoMapperProfiles
{
    public class ModelToApiProfile : Profile
    {
        public ModelToApiProfile()
        {
            // RecipientGroupId is taken from the model's Id.
            CreateMap<RecipientModel, RecipientApiModel>()
                .ForMember(d => d.RecipientGroupId, s => s.Id);
            // A null Subject becomes empty before trimming, so "  Hi " maps to "Hi" and null maps
            // to an empty string.
            CreateMap<CreateMessageModel, CreateMessageApiModel>()
                .ForMember(d => d.Subject, s => s.MapFrom(y => (y.Subject ?? string.Empty).Trim()));
            CreateMap<BaseAddressModel, BaseAddressApiModel>();
            CreateMap<ContactInformationModel, ContactInformationApiModel>();
            CreateMap<EmergencyContactInformationModel, EmergencyContactInformationApiModel>();
            CreateMap<SecuirityQuestionModel, SecuirityQuestionApiModel>();
            CreateMap<SecuritySettingsModel, SecuritySettingsApiModel>();
            // Each notification day value is cast to the WeekDay enum.
            CreateMap<NotificationSettingsModel, NotificationSettingsApiModel>()
                .ForMember(d => d.NotificationDays, s => s.NotificationDays.Select(x => (WeekDay)x));
        }
    }
}

/*
 * Registers AutoMapper maps that turn server response objects into the app's own models, grouped
 * by feature: shifts, messages, profile and settings, coworkers, my time and shifts worked. Most
 * maps rely on members with matching names; the rest rename members, leave some unset, turn null
 * text into empty strings, trim subjects, or reduce a whole response to one bool, string or byte
 * array. Several member rules call the static Mapper for nested objects, so those nested maps must
 * be registered in the static configuration before a containing object is mapped. The constructor
 * only declares maps; nothing is converted until a mapper built from this profile runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Common.Infrastructure.Extensions;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Availability;
using NordaTia.Api.Models.Coworkers;
using NordaTia.Api.Models.EmployeeList;
using NordaTia.Api.Models.Message;
using NordaTia.Api.Models.MyShiftsWorked;
using NordaTia.Api.Models.MyTime;
using NordaTia.Api.Models.Profile;
using NordaTia.Api.Models.Shift;
using NordaTia.Api.Models.ShiftNotes;
using NordaTia.Models;
using NordaTia.Models.Availability;
using NordaTia.Models.Enums;
using NordaTia.Models.EmployeeList;
using NordaTia.Models.Message;
using NordaTia.Models.MyShiftsWorked;
using NordaTia.Models.MyTime;
using NordaTia.Models.Profile;
using NordaTia.Models.Shift;
using NordaTia.Models.ShiftNotes;

namespace NordaTia.Infrastructure.AutoMapperProfiles
{
    public class ApiToModelProfile : Profile
    {
        public ApiToModelProfile()
        {
            CreateMap<ShiftApiModel, ShiftModel>();

            // The model's Status comes from the response's PendingStatus.
            CreateMap<ScheduleShiftApiModel, ScheduleShiftModel>()
                .ForMember(m => m.Status, api => api.PendingStatus);

            CreateMap<SideMenuInfoApiModel, SideMenuInfoModel>();

            CreateMap<WeekApiModel, WeekModel>()
                .ForMember(d => d.StartDate, s => s.Start)
                .ForMember(d => d.EndDate, s => s.End);

            CreateMap<SwapEmployeeApiModel, SwapEmployeeModel>()
                .ForMember(d => d.Id, s => s.EmployeeId)
                .ForMember(d => d.ShiftCount, s => s.ShiftsCount);

            CreateMap<SwapShiftApiModel, SwapShiftModel>();

            CreateMap<AvailableShiftApiModel, AvailableShiftModel>();

            // The server sends no notes flags; the model's defaults stand.
            CreateMap<AvailableShiftDetailsApiModel, AvailableShiftDetailsModel>()
                .Ignore(d => d.IsRendered)
                .Ignore(d => d.IsNotesEntryOptional);

            // Subject stays at its default here; the inbox and sent maps below set their own
            // trimmed subject.
            CreateMap<BaseMessageApiModel, BaseMessageModel>()
                .Ignore(d => d.Subject);

            // Id takes the recipient group id, and IsRead is left unset so that each derived map
            // below can give its own rule for it.
            CreateMap<RecipientApiModel, RecipientModel>()
                .ForMember(d => d.Id, s => s.RecipientGroupId)
                .Ignore(d => d.IsRead);

            // IncludeBase reuses the Id rule above, and the IsRead rule here replaces the ignore.
            // A missing Read counts as read: null gives true, true gives true, and only an
            // explicit false gives false.
            CreateMap<SentRecipientApiModel, RecipientModel>()
                .IncludeBase<RecipientApiModel, RecipientModel>()
                .ForMember(d => d.IsRead, s => !s.Read.HasValue || s.Read.GetValueOrDefault());

            // Uses the base rules unchanged, so IsRead keeps the model's default.
            CreateMap<MessageRecipientApiModel, RecipientModel>()
                .IncludeBase<RecipientApiModel, RecipientModel>();

             // Not built on the base map; the member rules are set out here, and Type is always
             // Account whatever the source holds.
             CreateMap<GroupRecipientApiModel, RecipientModel>()
                .ForMember(d => d.Id, s => s.RecipientId)
                .ForMember(d => d.IsRead, s => s.Read)
                .ForMember(d => d.Name, s => s.EmployeeName)
                .ForMember(d => d.Type, s => RecipientType.Account);

            CreateMap<InboxMessageApiModel, InboxMessageModel>()
                .ForMember(d => d.IsRead, s => s.Read)
                .ForMember(d => d.Subject, s => s.MapFrom(y => (y.Subject ?? string.Empty).Trim()));

            CreateMap<SentMessageApiModel, SentMessageModel>()
                .ForMember(d => d.Subject, s => s.MapFrom(y => (y.Subject ?? string.Empty).Trim()));

            CreateMap<MessagesApiModel<InboxMessageApiModel>, MessagesModel<InboxMessageModel>>();

            CreateMap<MessagesApiModel<SentMessageApiModel>, MessagesModel<SentMessageModel>>();

            CreateMap<MessageDetailsApiModel, MessageDetailsModel>()
                .ForMember(d => d.IsRead, s => s.Read)
                .ForMember(d => d.IsSentByCurrentUser, s => s.SentByCurrentUser)
                .Ignore(d => d.Subject);

            CreateMap<MessageThreadApiModel, MessageThreadModel>()
                .ForMember(d => d.MessageSubject, s => s.MapFrom(y => (y.MessageSubject ?? string.Empty).Trim()));

            // The resulting byte array is just the value of Base64BinaryData; no other member is
            // read.
            CreateMap<AvatarApiModel, byte[]>()
                .ConstructUsing(api => api.Base64BinaryData);

            // Each null address part becomes an empty string, so consumers get text, not null.
            CreateMap<BaseAddressApiModel, BaseAddressModel>()
                .ForMember(d => d.Address1, s => s.Address1 ?? string.Empty)
                .ForMember(d => d.Address2, s => s.Address2 ?? string.Empty)
                .ForMember(d => d.CityName, s => s.CityName ?? string.Empty)
                .ForMember(d => d.ZipCode, s => s.ZipCode ?? string.Empty);

            CreateMap<RegionApiModel, RegionModel>()
                .Ignore(d => d.IsSelected);

            // The nested address goes through the static Mapper, which must already hold the
            // BaseAddressApiModel map above, or this member fails at map time.
            CreateMap<AddressApiModel, AddressModel>()
                .ForMember(d => d.Address, s => Mapper.Map<BaseAddressModel>(s.AddressDto));

            CreateMap<ContactInformationApiModel, ContactInformationModel>();

            CreateMap<ContactsApiModel, ContactsModel>();

            CreateMap<CountryApiModel, CountryModel>();

            CreateMap<EmergencyContactInformationApiModel, EmergencyContactInformationModel>()
                .ForMember(d => d.ContactName, s => s.ContactName ?? string.Empty)
                .ForMember(d => d.Phone, s => s.Phone ?? string.Empty)
                .ForMember(d => d.Relationship, s => s.Relationship ?? string.Empty);

            CreateMap<SecuirityQuestionApiModel, SecuirityQuestionModel>()
                .Ignore(d => d.Order);

            CreateMap<SecuritySettingsApiModel, SecuritySettingsModel>();

            CreateMap<SecuritySettingsResponseApiModel, FullSecuritySettingsModel>();

            // Each incoming day number is cast to DayOfWeek, where 0 is Sunday and 1 is Monday. A
            // cast of a number outside 0 to 6 does not throw; it yields an unnamed enum value.
            CreateMap<NotificationSettingsApiModel, NotificationSettingsModel>()
                .ForMember(d => d.NotificationDays,
                    s => s.NotificationDays.Select(x => (DayOfWeek)x));

            CreateMap<NotificationSettingsResponseApiModel, FullNotificationSettingsModel>();

            CreateMap<NotificationSettingsResultApiModel, NotificationSettingsResultModel>();

            // The whole login response collapses to its FirstLogin flag.
            CreateMap<LoginDataApiModel, bool>()
                .ConstructUsing(api => api.FirstLogin);

            CreateMap<VerificationApiModel, VerificationModel>();

            CreateMap<EmailVerificationApiModel, EmailVerificationResultModel>();

            CreateMap<SMSVerificationApiModel, SMSVerificationResultModel>();

            CreateMap<VerificationSendResponseApiModel, VerificationSendResultModel>();

            CreateMap<AvatarUpdateResultApiModel, AvatarUpdateResultModel>();

            // Only the phone number survives from the verification response.
            CreateMap<CodeVerificationResponseApiModel, string>()
                .ConstructUsing(api => api.PhoneNumber);

            // The result is true only when the response reports that the verification SMS was
            // sent.
            CreateMap<PhoneResponseApiModel, bool>()
                .ConstructUsing(api => api.VerificationSMSSent);

            CreateMap<PositionApiModel, PositionModel>();

            CreateMap<EmployeePositionApiModel, PositionModel>();

            CreateMap<CoworkerShiftApiModel, CoworkerShiftModel>();

            // PrimaryPosition is built from the first position flagged IsPrimary; if none is
            // flagged, the value passed to the static Mapper is null.
            CreateMap<EmployeeApiModel, EmployeeModel>()
                .ForMember(m => m.PrimaryPosition, api => AutoMapper.Mapper.Map<PositionModel>(api.Positions.FirstOrDefault(p => p.IsPrimary)));

            CreateMap<CoworkerApiModel, CoworkerModel>()
                .ForMember(m => m.PrimaryPosition, api => AutoMapper.Mapper.Map<PositionModel>(api.Positions.FirstOrDefault(p => p.IsPrimary)));

            // Splits the response into a tuple: Item1 holds the coworkers' shifts, and Item2 holds
            // the coworkers not scheduled. Both lists go through the static Mapper, so the
            // coworker shift and coworker maps above must be registered there.
            CreateMap<CoworkersResponseApiModel, (IList<CoworkerShiftModel>, IList<CoworkerModel>)>()
                .ForMember(m => m.Item1, api => AutoMapper.Mapper.Map<IList<CoworkerShiftModel>>(api.CoworkersShifts))
                .ForMember(m => m.Item2, api => AutoMapper.Mapper.Map<IList<CoworkerModel>>(api.NotScheduledCoworkers));

            CreateMap<ShiftNoteApiModel, ShiftNoteModel>();

            // My time. IsEmpty marks the stand-in day the calendar makes for a month without data.
            CreateMap<CalendarApiModel, CalendarModel>();

            CreateMap<CalendarDayApiModel, CalendarDayModel>()
                .Ignore(d => d.IsEmpty);

            CreateMap<AvailabilityApiModel, AvailabilityModel>();

            CreateMap<TimeOffApiModel, TimeOffModel>();

            CreateMap<TimeOffBalanceApiModel, TimeOffBalanceModel>();

            CreateMap<TimeOffDataApiModel, TimeOffDataModel>();

            CreateMap<TimeOffCancelApiModel, TimeOffCancelModel>();

            CreateMap<BlackoutApiInterval, BlackoutInterval>();

            CreateMap<SubmitTimeOffResponceApiModel, TimeOffRequestDataModel>();

            CreateMap<DefaultAvailabilityApiModel, DefaultAvailabilityModel>();

            CreateMap<AvailabilityDayApiModel, AvailabilityDayModel>();

            CreateMap<DefaultAvailabilityWeekApiModel, DefaultAvailabilityWeekModel>();

            // My shifts worked. MyShiftsWorkedService sets each shift's Date from its day.
            CreateMap<FeedbackApiModel, FeedbackModel>();

            // Date is left unset here.
            CreateMap<WorkedShiftApiModel, WorkedShiftModel>()
                .Ignore(d => d.Date);

            CreateMap<SupplementalWageApiModel, SupplementalWageModel>();

            CreateMap<LocationWorkedApiModel, LocationWorkedModel>();

            CreateMap<MyShiftsWorkedDayApiModel, MyShiftsWorkedDayModel>();

            CreateMap<MyShiftsWorkedApiModel, MyShiftsWorkedModel>();

            // The conflict flag arrives as text and becomes true only on an exact, case-sensitive
            // match: "true" gives true, while "True" or "1" give false.
            CreateMap<SubmitDefaultAvailabilityResponseModel, SubmitDefaultAvailabilityResult>()
                .ForMember(d => d.AvailabilityInConflictWithShift, s => s.MapFrom(x => x.AvailabilityInConflictWithShift.Equals("true")));
        }
    }
}

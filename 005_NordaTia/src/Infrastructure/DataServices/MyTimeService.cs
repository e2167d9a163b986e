/*
 * Adapts calendar, time-off and availability calls to MyTimeApiService. Each method either
 * forwards its arguments or first builds an API request model from the caller's data. It then
 * awaits the matching API call with ConfigureAwait(false) and wraps the response with
 * ToServiceResult, using the typed form when data comes back. The only state held per instance is
 * the API service, which the constructor resolves from the IoC container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using NordaTia.Api.Services;
using NordaTia.Api.Models.MyTime;
using NordaTia.Models.Availability;
using NordaTia.Models.MyTime;

namespace NordaTia.Infrastructure.DataServices
{
    public class MyTimeService
    {
        /// <summary>
        /// Assigned in the constructor, and every method calls through it.
        /// </summary>
        protected MyTimeApiService MyTimeApiService;
        public static string SubmitTimeOffRequestMessage { get; set; }

        public MyTimeService()
        {
            // The service is resolved here rather than passed in, so the Autofac container must
            // already have MyTimeApiService registered when a MyTimeService is created.
            MyTimeApiService = IoC.Container.Resolve<MyTimeApiService>();
        }

        public async Task<ServiceResult<CalendarModel>> GetCalendarDataAsync(DateTime yearMonth)
        {
            var result = await MyTimeApiService.GetCalendarDataAsync(yearMonth).ConfigureAwait(false);
            return result.ToServiceResult<CalendarModel>();
        }

        public async Task<ServiceResult<TimeOffDataModel>> GetTimeOffDataAsync()
        {
            var result = await MyTimeApiService.GetTimeOffDataAsync().ConfigureAwait(false);
            return result.ToServiceResult<TimeOffDataModel>();
        }

        public async Task<ServiceResult<TimeOffCancelModel>> CancelTimeOffRequest(long timeOffRequestId)
        {
            var result =  await MyTimeApiService.CancelTimeOffRequestAsync(timeOffRequestId).ConfigureAwait(false);
            return result.ToServiceResult<TimeOffCancelModel>();
        }

        public async Task<ServiceResult<TimeOffRequestDataModel>> SubmitTimeOffRequestAsync(DateTime startDate, DateTime endDate,
            bool allDay, string message)
        {
            // The API takes date and time separately, so StartDate and EndDate keep only the date
            // part. When allDay is true, both times become midnight (new DateTime().TimeOfDay is
            // TimeSpan.Zero), whatever the inputs held. Otherwise a start at 14:30 sends StartTime
            // 14:30:00, and the end time is handled the same way.
            var request = new SubmitTimeOffRequestApiModel
            {
                AllDay = allDay,
                Message = message,
                StartDate = startDate.Date,
                StartTime = allDay ? new DateTime().TimeOfDay : startDate.TimeOfDay,
                EndDate = endDate.Date,
                EndTime = allDay ? new DateTime().TimeOfDay : endDate.TimeOfDay
            };
            var result = await MyTimeApiService.SubmitTimeOffRequestAsync(request).ConfigureAwait(false);
            return result.ToServiceResult<TimeOffRequestDataModel>();
        }

        public async Task<ServiceResult> CancelAvailabilityAsync(DateTime startTime, DateTime endTime)
        {
            // Unlike AddAvailableTimeAsync, which passes the two times as separate arguments,
            // cancelling sends them inside a request model.
            var result = await MyTimeApiService.CancelAvailabilityAsync(new AvailabilityCancelApiModel
            {
                StartTime = startTime,
                EndTime = endTime
            }).ConfigureAwait(false);
            
            // The untyped ToServiceResult is used because this call returns no data, only success
            // or failure.
            return result.ToServiceResult();
        }

        public async Task<ServiceResult> AddAvailableTimeAsync(DateTime startTime, DateTime endTime)
        {
            var result = await MyTimeApiService.AddAvailableTimeAsync(startTime, endTime).ConfigureAwait(false);
            return result.ToServiceResult();
        }

        public async Task<ServiceResult<DefaultAvailabilityWeekModel>> GetDefaultAvailabilityWeekAsync()
        {
            var result = await MyTimeApiService.GetDefaultAvailabilityWeekAsync().ConfigureAwait(false);
            return result.ToServiceResult<DefaultAvailabilityWeekModel>();
        }

        public async Task<ServiceResult<AvailabilityDayModel>> CalculateAvailabilitiesForDayAsync(IList<DefaultAvailabilityModel> availabilityModels, DefaultAvailabilityModel defaultAvailabilityModel)
        {
            // The day being calculated is mapped on its own, apart from the list. DayOfWeek is
            // converted by an enum cast, which keeps only the underlying number: a model day of 3
            // becomes WeekDay 3.
            var defaultAvailabilityApiModel = new DefaultAvailabilityApiModel
            {
                IsAllDay = defaultAvailabilityModel.IsAllDay,
                AvailabilityType = defaultAvailabilityModel.AvailabilityType,
                DayOfWeek = (Models.Enums.WeekDay)defaultAvailabilityModel.DayOfWeek,
                StartTime = defaultAvailabilityModel.StartTime,
                EndTime = defaultAvailabilityModel.EndTime
            };

            var availabilitiesList = new List<DefaultAvailabilityApiModel>();
            // ToList makes a copy so that ForEach is available, and a null availabilityModels
            // throws here. One API model is added per input, in the same order, with the same
            // field mapping as above.
            availabilityModels.ToList().ForEach(x =>
                availabilitiesList.Add(new DefaultAvailabilityApiModel
                {
                    IsAllDay = x.IsAllDay,
                    AvailabilityType = x.AvailabilityType,
                    DayOfWeek = (Models.Enums.WeekDay)x.DayOfWeek,
                    StartTime = x.StartTime,
                    EndTime = x.EndTime
                }));

            var result = await MyTimeApiService.CalculateAvailabilitiesForDayAsync(availabilitiesList, defaultAvailabilityApiModel).ConfigureAwait(false);
            return result.ToServiceResult<AvailabilityDayModel>();
        }

        public async Task<ServiceResult<SubmitDefaultAvailabilityResult>> SubmitDefaultAvailabilityAsync(IList<DefaultAvailabilityModel> availabilityModels, DateTime startDate)
        {
            // This mapping repeats the one in CalculateAvailabilitiesForDayAsync, so a change to
            // either should be made in both.
            var availabilitiesList = new List<DefaultAvailabilityApiModel>();
            availabilityModels.ToList().ForEach(x =>
                availabilitiesList.Add(new DefaultAvailabilityApiModel
                {
                    IsAllDay = x.IsAllDay,
                    AvailabilityType = x.AvailabilityType,
                    DayOfWeek = (Models.Enums.WeekDay)x.DayOfWeek,
                    StartTime = x.StartTime,
                    EndTime = x.EndTime
                }));

            // Unlike the time-off dates in SubmitTimeOffRequestAsync, startDate goes to the API
            // unchanged, including any time part.
            var result = await MyTimeApiService.SubmitDefaultAvailabilityAsync(availabilitiesList, startDate).ConfigureAwait(false);
            return result.ToServiceResult<SubmitDefaultAvailabilityResult>();
        }
    }
}

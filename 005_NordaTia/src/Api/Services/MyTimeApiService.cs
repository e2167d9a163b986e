/*
 * Wraps the my-time endpoints for the calendar, time off, ad hoc availability and the default
 * availability week. Each method builds one ApiParams with a URL under BaseUrl, an HTTP method and
 * an optional body, then awaits the inherited GetApiResultAsync. The parsed envelope is returned
 * as is, so checking Success and MessageList is left to the caller. ConfigureAwait(false) is
 * harmless here because nothing after the await needs the caller's synchronization context.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Api;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Availability;
using NordaTia.Api.Models.MyTime;

namespace NordaTia.Api.Services
{
    public class MyTimeApiService : ApiService
    {
        public async Task<ResultApiModel<CalendarApiModel>> GetCalendarDataAsync(System.DateTime yearMonth)
        {
            // Only the year and month reach the URL, as a four-digit year, a dash and a two-digit
            // month. A July value therefore ends in calendar/YYYY-07, and the day and time of day
            // are dropped.
            var result = await GetApiResultAsync<ResultApiModel<CalendarApiModel>>(new ApiParams
            {
                Url = string.Format("{0}my-time/calendar/{1:yyyy-MM}", BaseUrl, yearMonth),
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<TimeOffDataApiModel>> GetTimeOffDataAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<TimeOffDataApiModel>>(new ApiParams
            {
                Url = BaseUrl + "my-time/time-off/overview",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<TimeOffCancelApiModel>> CancelTimeOffRequestAsync(long timeOffRequestId)
        {
            // The request id travels in the URL path, and this POST sends no body.
            var result = await GetApiResultAsync<ResultApiModel<TimeOffCancelApiModel>>(new ApiParams
            {
                Url = string.Format("{0}my-time/time-off/{1}/cancel", BaseUrl, timeOffRequestId),
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<SubmitTimeOffResponceApiModel>> SubmitTimeOffRequestAsync(SubmitTimeOffRequestApiModel request)
        {
            var result = await GetApiResultAsync<ResultApiModel<SubmitTimeOffResponceApiModel>>(new ApiParams
            {
                Url = BaseUrl + "my-time/time-off/submit-request",
                HttpMethod = HttpMethod.Post,
                Body = request
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> AddAvailableTimeAsync(System.DateTime startTime, System.DateTime endTime)
        {
            // The two times are wrapped in an AddAvailableTimeApiModel body. The response is
            // parsed only as the untyped envelope, so no Data payload is available.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "my-time/calendar/add-available-time",
                HttpMethod = HttpMethod.Post,
                Body = new AddAvailableTimeApiModel
                {
                    StartTime = startTime,
                    EndTime = endTime
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> CancelAvailabilityAsync(AvailabilityCancelApiModel apiModel)
        {
            // Passes the caller's AvailabilityCancelApiModel through unchanged as the POST body,
            // and only the untyped envelope comes back.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "my-time/calendar/cancel-availability",
                HttpMethod = HttpMethod.Post,
                Body = apiModel
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<DefaultAvailabilityWeekApiModel>> GetDefaultAvailabilityWeekAsync()
        {
            // Reads the default availability week. This URL is the same one
            // SubmitDefaultAvailabilityAsync posts to, and only the HTTP method tells the two
            // apart.
            var result = await GetApiResultAsync<ResultApiModel<DefaultAvailabilityWeekApiModel>>(new ApiParams
            {
                Url = BaseUrl + "my-time/default-availability",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<AvailabilityDayApiModel>> CalculateAvailabilitiesForDayAsync(IList<DefaultAvailabilityApiModel> availabilitiesList, DefaultAvailabilityApiModel availabilityApiModel)
        {
            // The existing list and the single pending entry are sent together as
            // CurrentAvailabilitiesList and NewPendingAvailability. The server returns the
            // resulting day as an AvailabilityDayApiModel.
            var result = await GetApiResultAsync<ResultApiModel<AvailabilityDayApiModel>>(new ApiParams
            {
                Url = BaseUrl + "my-time/default-availability/calculate-with-pending-for-day",
                HttpMethod = HttpMethod.Post,
                Body = new CalculateAvailabilityRequestModel
                {
                    CurrentAvailabilitiesList = availabilitiesList,
                    NewPendingAvailability = availabilityApiModel
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<SubmitDefaultAvailabilityResponseModel>> SubmitDefaultAvailabilityAsync(List<DefaultAvailabilityApiModel> availabilitiesList, System.DateTime startDate)
        {
            // Posts to the same URL that GetDefaultAvailabilityWeekAsync reads. The body pairs the
            // week list with the date from which it applies.
            var result = await GetApiResultAsync<ResultApiModel<SubmitDefaultAvailabilityResponseModel>>(new ApiParams
            {
                Url = BaseUrl + "my-time/default-availability",
                HttpMethod = HttpMethod.Post,
                Body = new SubmitDefaultAvailabilityRequestModel
                {
                    AvailabilityStartDate = startDate,
                    AvailabilitiesForWeek = availabilitiesList
                }
            }).ConfigureAwait(false);

            return result;
        }
    }
}

/*
 * Wraps the schedule endpoints. Each method builds one ApiParams, awaits GetApiResultAsync and
 * returns the ResultApiModel unchanged. Dates become text through BaseApiService.ServerDateFormat
 * and are placed in the query string, or in the path for shift notes. Swap support spans three
 * calls: GetEmployeesForSwapAsync lists candidates for a shift, GetShiftsForSwapAsync lists one
 * employee's shifts in a range, and CreateSwapAsync posts the pairing of two shift ids.
 */
using Common.Api;
using Common.Api.Abstract;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Coworkers;
using NordaTia.Api.Models.Shift;
using NordaTia.Api.Models.ShiftNotes;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordaTia.Api.Services
{
    public class MyScheduleApiService : ApiService
    {
        public async Task<ResultApiModel<IEnumerable<ScheduleShiftApiModel>>> GetMyScheduleForDateRangeAsync(System.DateTime startDate, System.DateTime endDate)
        {
            // The query is built by plain concatenation. Neither date is encoded or checked, so a
            // startDate later than endDate is sent as given.
            var result = await GetApiResultAsync<ResultApiModel<IEnumerable<ScheduleShiftApiModel>>>(new ApiParams
            {
                Url = BaseUrl + "schedule" +
                "?startDate=" + startDate.ToString(BaseApiService.ServerDateFormat) +
                "&endDate=" + endDate.ToString(BaseApiService.ServerDateFormat),
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<ScheduleShiftApiModel>> GetShiftDetailsAsync(long shiftId)
        {
            // The shift id alone picks the shift. The later calls append /offer, /take-back,
            // /swap/employees or /coworkers/assigned to this same schedule/{shiftId} path.
            var result = await GetApiResultAsync<ResultApiModel<ScheduleShiftApiModel>>(new ApiParams
            {
                Url = $"{BaseUrl}schedule/{shiftId}",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<WeekApiModel>> GetWeekAsync(System.DateTime date)
        {
            // Sends a single date, and the server decides which week comes back.
            var result = await GetApiResultAsync<ResultApiModel<WeekApiModel>>(new ApiParams
            {
                Url = BaseUrl + "schedule/week?date=" + date.ToString(BaseApiService.ServerDateFormat),
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> OfferShiftAsync(long shiftId, string message)
        {
            // The message is wrapped in an OfferApiModel body, while the shift id goes in the
            // path.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = $"{BaseUrl}schedule/{shiftId}/offer",
                HttpMethod = HttpMethod.Post,
                Body = new OfferApiModel
                {
                    Message = message
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> TakeBackShiftAsync(long shiftId)
        {
            // Posts with no body, so the shift id in the path is all the server receives.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = $"{BaseUrl}schedule/{shiftId}/take-back",
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<IEnumerable<SwapEmployeeApiModel>>> GetEmployeesForSwapAsync(long shiftId)
        {
            var result = await GetApiResultAsync<ResultApiModel<IEnumerable<SwapEmployeeApiModel>>>(new ApiParams
            {
                Url = $"{BaseUrl}schedule/{shiftId}/swap/employees",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<IEnumerable<SwapShiftApiModel>>> GetShiftsForSwapAsync(long shiftId, long employeeId,
            System.DateTime startDate, System.DateTime endDate)
        {
            // Combines path ids with a date range: shift 5 and employee 9 give
            // schedule/5/swap/employees/9/shifts?startDate=...&endDate=..., with each date
            // formatted by ServerDateFormat.
            var result = await GetApiResultAsync<ResultApiModel<IEnumerable<SwapShiftApiModel>>>(new ApiParams
            {
                Url = $"{BaseUrl}schedule/{shiftId}/swap/employees/{employeeId}/shifts" +
                      $"?startDate={startDate.ToString(BaseApiService.ServerDateFormat)}" +
                      $"&endDate={endDate.ToString(BaseApiService.ServerDateFormat)}",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> CreateSwapAsync(long myShiftId, long employeeShiftId, string message)
        {
            // myShiftId becomes InitiatorScheduleShiftId and employeeShiftId becomes
            // RecipientScheduleShiftId. Passing the two ids in the wrong order would reverse which
            // side initiates the swap.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "schedule/swap",
                HttpMethod = HttpMethod.Post,
                Body = new SwapApiModel
                {
                    InitiatorScheduleShiftId = myShiftId,
                    RecipientScheduleShiftId = employeeShiftId,
                    Message = message
                }
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<CoworkersResponseApiModel>> GetCoworkersAsync(long shiftId)
        {
            // Asks only for coworkers assigned to the given shift, through the assigned segment of
            // the path.
            var result = await GetApiResultAsync<ResultApiModel<CoworkersResponseApiModel>>(new ApiParams
            {
                Url = $"{BaseUrl}schedule/{shiftId}/coworkers/assigned",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<IList<ShiftNoteApiModel>>> GetShiftNotes(System.DateTime date)
        {
            // Unlike the other date calls, this one puts the date in a path segment,
            // schedule/notes/<date>, so the formatted text becomes part of the path itself. The
            // result is an IList rather than an IEnumerable.
            var result = await GetApiResultAsync<ResultApiModel<IList<ShiftNoteApiModel>>>(new ApiParams
            {
                Url = BaseUrl + "schedule/notes/" + date.ToString(BaseApiService.ServerDateFormat),
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }
    }
}

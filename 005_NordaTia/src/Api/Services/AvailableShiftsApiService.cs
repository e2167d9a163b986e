/*
 * Client for the available-shift endpoints. Each method builds a URL under BaseUrl plus
 * "available-shift" and awaits GetApiResultAsync with the default error handling and no error
 * handler. Failures therefore come back as result models and are not thrown. Reads use GET and
 * actions use POST without a body.
 */
using System.Collections.Generic;
using NordaTia.Api.Models;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Api;
using Common.Api.Abstract;
using NordaTia.Api.Models.Coworkers;
using NordaTia.Api.Models.Shift;
using NordaTia.Api.Models.ShiftNotes;

namespace NordaTia.Api.Services
    {
    public class AvailableShiftsApiService : ApiService
        {
        /// <summary>
        /// Both dates go into the query string in ServerDateFormat ("yyyy-MM-dd"), so any time of
        /// day on startDate or endDate is dropped.
        /// </summary>
        public async Task<ResultApiModel<IList<AvailableShiftApiModel>>> GetAvailableShiftsAsync(System.DateTime startDate, System.DateTime endDate)
            {
            return await GetApiResultAsync<ResultApiModel<IList<AvailableShiftApiModel>>>(
                    new ApiParams
                        {
                        Url = $@"{BaseUrl}available-shift?startDate={startDate.ToString(ServerDateFormat)}&endDate={endDate.ToString(ServerDateFormat)}",
                        HttpMethod = HttpMethod.Get
                        }).ConfigureAwait(false);
            }

        /// <summary>
        /// The details come from the shift-request sub-path of the given shift.
        /// </summary>
        public async Task<ResultApiModel<AvailableShiftDetailsApiModel>> GetAvailableShiftDetailsAsync(long shiftId)
            {
            return await GetApiResultAsync<ResultApiModel<AvailableShiftDetailsApiModel>>(
                    new ApiParams
                        {
                        Url = $@"{BaseUrl}available-shift/{shiftId}/shift-request",
                        HttpMethod = HttpMethod.Get
                        }).ConfigureAwait(false);
            }

        /// <summary>
        /// The shift id in the path is the only input, and the POST carries no body.
        /// </summary>
        public async Task<ResultApiModel> PickUpShiftAsync(long shiftId)
            {
            return await GetApiResultAsync<ResultApiModel>(
                    new ApiParams
                        {
                        Url = $@"{BaseUrl}available-shift/{shiftId}/pick-up",
                        HttpMethod = HttpMethod.Post
                        }).ConfigureAwait(false);
            }

        /// <summary>
        /// Uses the same POST-without-body shape as pick-up, against the cancel-pick-up-request
        /// path.
        /// </summary>
        public async Task<ResultApiModel> CancelPickUpShiftAsync(long shiftId)
            {
            return await GetApiResultAsync<ResultApiModel>(
                    new ApiParams
                        {
                        Url = $@"{BaseUrl}available-shift/{shiftId}/cancel-pick-up-request",
                        HttpMethod = HttpMethod.Post
                        }).ConfigureAwait(false);
            }

        /// <summary>
        /// Denies a swap on the given shift through a body-less POST.
        /// </summary>
        public async Task<ResultApiModel> DenySwapAsync(long shiftId)
            {
            return await GetApiResultAsync<ResultApiModel>(
                    new ApiParams
                        {
                        Url = $@"{BaseUrl}available-shift/{shiftId}/deny-swap-request",
                        HttpMethod = HttpMethod.Post
                        }).ConfigureAwait(false);
            }

        /// <summary>
        /// Returns the coworkers listed for one shift id.
        /// </summary>
        public async Task<ResultApiModel<CoworkersResponseApiModel>> GetCoworkersAsync(long shiftId)
            {
            return await GetApiResultAsync<ResultApiModel<CoworkersResponseApiModel>>(
                    new ApiParams
                        {
                        Url = $@"{BaseUrl}available-shift/{shiftId}/coworkers",
                        HttpMethod = HttpMethod.Get
                        }).ConfigureAwait(false);
            }

        /// <summary>
        /// Here the formatted date is a path segment rather than a query parameter, for example
        /// "available-shift/notes/" followed by a "yyyy-MM-dd" string.
        /// </summary>
        public async Task<ResultApiModel<IList<ShiftNoteApiModel>>> GetShiftNotes(System.DateTime date)
            {
            return await GetApiResultAsync<ResultApiModel<IList<ShiftNoteApiModel>>>(
                    new ApiParams
                        {
                        Url = BaseUrl + "available-shift/notes/" + date.ToString(ServerDateFormat),
                        HttpMethod = HttpMethod.Get
                        }).ConfigureAwait(false);
            }
        }
    }

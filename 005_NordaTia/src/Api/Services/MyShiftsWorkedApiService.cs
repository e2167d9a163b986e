/*
 * Reads the worked-shifts summary for a date range and posts back feedback and approval of worked
 * days. Each of the three methods makes one awaited GetApiResultAsync call under the
 * my-shifts-worked path and returns the result unchanged.
 */
using Common.Api;
using Common.Api.Abstract;
using NordaTia.Api.Models;
using NordaTia.Api.Models.MyShiftsWorked;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordaTia.Api.Services
{
    public class MyShiftsWorkedApiService : ApiService
    {
        public async Task<ResultApiModel<MyShiftsWorkedApiModel>> GetMyShiftsWorkedAsync(System.DateTime startDate, System.DateTime endDate)
        {
            // The dates go into the query by plain concatenation in ServerDateFormat, the same way
            // as the schedule range call.
            var result = await GetApiResultAsync<ResultApiModel<MyShiftsWorkedApiModel>>(new ApiParams
            {
                Url = BaseUrl + "my-shifts-worked" +
                      "?startDate=" + startDate.ToString(BaseApiService.ServerDateFormat) +
                      "&endDate=" + endDate.ToString(BaseApiService.ServerDateFormat),
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> SendFeedback(List<FeedbackApiModel> feedbackModel)
        {
            // The caller's feedback list is the whole body, posted without any checks.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "my-shifts-worked/feedback",
                Body = feedbackModel,
                HttpMethod = HttpMethod.Post,
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> ApproveWorkedDays(List<System.DateTime> laborDates)
        {
            // The body is a dictionary with a single key, laborDates, holding each date formatted
            // with ServerDateFormat in list order. Two dates give one key with two strings, and an
            // empty list sends an empty list. A null list throws from Select before any request is
            // made.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "my-shifts-worked/review",
                Body = new Dictionary<string, List<string>> { { "laborDates", laborDates.Select(x => x.ToString(BaseApiService.ServerDateFormat)).ToList() } },
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }
    }
}

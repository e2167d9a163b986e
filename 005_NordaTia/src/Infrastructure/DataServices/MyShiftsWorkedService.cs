/*
 * Loads the worked-shift summary for a date range, sends per-shift metric feedback and approves
 * worked days. Each of these goes through MyShiftsWorkedApiService, and the result is converted to
 * a ServiceResult.
 */
using System;
using System.Threading.Tasks;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.DataServices;
using NordaTia.Api.Models.MyShiftsWorked;
using NordaTia.Api.Services;
using NordaTia.Models.MyShiftsWorked;
using Xamarin.Forms.Internals;

namespace NordaTia.Infrastructure.DataServices
{
    using System.Collections.Generic;

    public class MyShiftsWorkedService
    {
        protected MyShiftsWorkedApiService MyShiftsWorkedApiService;

        public MyShiftsWorkedService(
               MyShiftsWorkedApiService myShiftsWorkedApiService)
        {
            MyShiftsWorkedApiService = myShiftsWorkedApiService;
        }

        public async Task<ServiceResult<MyShiftsWorkedModel>> GetMyShiftsWorkedAsync(DateTime startDate, DateTime endDate)
        {
            var result = (await MyShiftsWorkedApiService.GetMyShiftsWorkedAsync(startDate, endDate).ConfigureAwait(false))
                .ToServiceResult<MyShiftsWorkedModel>();

            // Copies each day's LaborDate onto every shift in that day's locations, so a shift
            // carries its own date. A null Days list is skipped, but WorkedLocations and Shifts
            // are used without a null check.
            if (result.Success)
            {
                var days = result.Data.Days;
                days?.ForEach(day =>
                {
                    day.WorkedLocations.ForEach(loc =>
                    {
                        loc.Shifts.ForEach(s => s.Date = day.LaborDate);
                    });
                });
            }
            return result;
        }

        /// <summary>
        /// Each FeedbackModel becomes a FeedbackApiModel with the same metric id, value and shift
        /// id; an empty list is still sent, and models must not be null.
        /// </summary>
        public async Task<ServiceResult> SendFeedbackAsync(List<FeedbackModel> models)
        {
            var apiModels = new List<FeedbackApiModel>();
            models.ForEach(item =>
            {
                apiModels.Add(new
                    FeedbackApiModel
                { MetricId = item.MetricId, MetricValue = item.MetricValue, ShiftId = item.ShiftId });
            });

            var result = await MyShiftsWorkedApiService.SendFeedback(apiModels).ConfigureAwait(false);

            return result.ToServiceResult();
        }

        /// <summary>
        /// The labor dates are passed to the API unchanged.
        /// </summary>
        public async Task<ServiceResult> ApproveWorkedDays(List<DateTime> laborDates)
        {
            var result = await MyShiftsWorkedApiService.ApproveWorkedDays(laborDates).ConfigureAwait(false);

            return result.ToServiceResult();
        }
    }
}

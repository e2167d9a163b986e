/*
 * Wraps the schedule API for the user's own shifts: date-range and weekly views, shift details,
 * and offering or taking back a shift. A swap takes three calls: first list eligible employees,
 * then that employee's shifts, then create the swap. Each method awaits the API call and converts
 * it to a ServiceResult. The only state is ShiftNotes, a public list that GetShiftNotesAsync fills
 * when asked to cache, so other code can read the last loaded notes without another call.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.DataServices;
using NordaTia.Api.Models;
using NordaTia.Api.Services;
using NordaTia.Models;
using NordaTia.Models.Shift;
using System.Collections.Generic;
using NordaTia.Models.ShiftNotes;

namespace NordaTia.Infrastructure.DataServices
{
    public class MyScheduleService
    {
        /// <summary>
        /// Holds the notes from the last successful GetShiftNotesAsync call made with withCache
        /// true; it is null until then and unchanged by failed calls or calls without caching.
        /// </summary>
        public IList<ShiftNoteModel> ShiftNotes { get; set; }
        private MyScheduleApiService MyScheduleApiService { get; }

        public MyScheduleService(MyScheduleApiService myScheduleApiService)
        {
            MyScheduleApiService = myScheduleApiService;
        }

        public async Task<ServiceResult<IEnumerable<ScheduleShiftModel>>> GetMyScheduleForDateRangeAsync(DateTime startDate, DateTime endDate)
        {
            var result = await MyScheduleApiService.GetMyScheduleForDateRangeAsync(startDate, endDate).ConfigureAwait(false);
            
            return result.ToServiceResult<IEnumerable<ScheduleShiftModel>>();
        }

        public async Task<ServiceResult<ScheduleShiftModel>> GetShiftDetailsAsync(long shiftId)
        {
            var result = await MyScheduleApiService.GetShiftDetailsAsync(shiftId).ConfigureAwait(false);

            return result.ToServiceResult<ScheduleShiftModel>();
        }

        public async Task<ServiceResult<WeekModel>> GetWeekAsync(DateTime date)
        {
            var result = await MyScheduleApiService.GetWeekAsync(date).ConfigureAwait(false);
            return result.ToServiceResult<WeekModel>();
        }

        /// <summary>
        /// The message is passed to the API unchanged together with the offered shift.
        /// </summary>
        public async Task<ServiceResult> OfferShiftAsync(long shiftId, string message)
        {
            var result = await MyScheduleApiService.OfferShiftAsync(shiftId, message).ConfigureAwait(false);

            return result.ToServiceResult();
        }

        public async Task<ServiceResult> TakeBackShiftAsync(long shiftId)
        {
            var result = await MyScheduleApiService.TakeBackShiftAsync(shiftId).ConfigureAwait(false);

            return result.ToServiceResult();
        }

        public async Task<ServiceResult<IEnumerable<SwapEmployeeModel>>> GetEmployeesForSwapAsync(long shiftId)
        {
            var result = await MyScheduleApiService.GetEmployeesForSwapAsync(shiftId).ConfigureAwait(false);

            return result.ToServiceResult<IEnumerable<SwapEmployeeModel>>();
        }

        /// <summary>
        /// Second swap step: shiftId is the user's own shift, employeeId comes from
        /// GetEmployeesForSwapAsync, and the date range is passed to the API with them.
        /// </summary>
        public async Task<ServiceResult<IEnumerable<SwapShiftModel>>> GetShiftsForSwapAsync(long shiftId, long employeeId, DateTime startDate, DateTime endDate)
        {
            var result = await MyScheduleApiService.GetShiftsForSwapAsync(shiftId, employeeId, startDate, endDate).ConfigureAwait(false);

            return result.ToServiceResult<IEnumerable<SwapShiftModel>>();
        }

        /// <summary>
        /// Final swap step: myShiftId is the user's shift and employeeShiftId is one of the shifts
        /// returned by GetShiftsForSwapAsync.
        /// </summary>
        public async Task<ServiceResult> CreateSwapAsync(long myShiftId, long employeeShiftId, string message)
        {
            var result = await MyScheduleApiService.CreateSwapAsync(myShiftId, employeeShiftId, message).ConfigureAwait(false);

            return result.ToServiceResult();
        }

        /// <summary>
        /// Always returns the new result; withCache only decides whether a successful result also
        /// replaces ShiftNotes.
        /// </summary>
        public async Task<ServiceResult<IList<ShiftNoteModel>>> GetShiftNotesAsync(DateTime date, bool withCache)
        {
            var result = (await MyScheduleApiService.GetShiftNotes(date).ConfigureAwait(false)).ToServiceResult<IList<ShiftNoteModel>>();
            if (result.Success && withCache)
            {
                ShiftNotes = result.Data;
            }
            return result;
        }
    }
}

/*
 * Wraps AvailableShiftsApiService and converts each API result with ToServiceResult, which gives
 * plain outcomes without alerts. It also exposes the ShiftExtensions actions, which add a
 * confirmation and error display on top. Notes fetched with caching are kept in ShiftNotes for
 * later reads.
 */
using NordaTia.Api.Models.Shift;
using NordaTia.Api.Services;
using NordaTia.Models.Shift;
using System;
using System.Threading.Tasks;
using Common.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using System.Collections.Generic;
using NordaTia.Models.ShiftNotes;
using NordaTia.Api.Models.ShiftNotes;
using AutoMapper;

namespace NordaTia.Infrastructure.DataServices
{
    public class AvailableShiftsService
    {
        /// <summary>
        /// Replaced only by GetShiftNotesAsync calls that succeed with withCache true. Otherwise it
        /// keeps its last value, which is null before the first such call.
        /// </summary>
        public IList<ShiftNoteModel> ShiftNotes { get; set; }
        private AvailableShiftsApiService ApiService { get; }

        public AvailableShiftsService(AvailableShiftsApiService apiService)
        {
            ApiService = apiService;
        }

        /// <summary>
        /// On failure Data stays default, here a null list, so callers must check Success before
        /// reading it.
        /// </summary>
        public async Task<ServiceResult<IList<AvailableShiftModel>>> GetShiftsAsync(DateTime startDate, DateTime endDate)
        {
            var result = await ApiService.GetAvailableShiftsAsync(startDate, endDate).ConfigureAwait(false);
            return result.ToServiceResult<IList<AvailableShiftModel>>();
        }

        public async Task<ServiceResult<AvailableShiftDetailsModel>> GetAvailableShiftDetailsAsync(long shiftId)
        {
            var result = await ApiService.GetAvailableShiftDetailsAsync(shiftId).ConfigureAwait(false);
            return result.ToServiceResult<AvailableShiftDetailsModel>();
        }

        /// <summary>
        /// Returns the raw outcome and shows nothing. PickUp below adds the details check, the
        /// confirmation and the error alert.
        /// </summary>
        public async Task<ServiceResult> PickUpShiftAsync(long shiftId)
        {
            var result = await ApiService.PickUpShiftAsync(shiftId).ConfigureAwait(false);
            return result.ToServiceResult();
        }

        public async Task<ServiceResult> CancelPickUpShiftAsync(long shiftId)
        {
            var result = await ApiService.CancelPickUpShiftAsync(shiftId).ConfigureAwait(false);
            return result.ToServiceResult();
        }

        public async Task<ServiceResult> DenySwapAsync(long shiftId)
        {
            var result = await ApiService.DenySwapAsync(shiftId).ConfigureAwait(false);
            return result.ToServiceResult();
        }

        /// <summary>
        /// The list's actions, each with its confirmation and error alert (ShiftExtensions):
        /// (success, needtoReload).
        /// </summary>
        public Task<(bool success, bool needtoReload)> PickUp(AvailableShiftModel shift) => shift.PickUp();

        /// <summary>
        /// Unlike PickUp, this skips the details lookup and dialog, so the pair comes straight from
        /// the cancel call and the error handler.
        /// </summary>
        public Task<(bool success, bool needtoReload)> CancelPickUp(AvailableShiftModel shift) => shift.CancelPickUp();

        public Task<(bool success, bool needtoReload)> DenyAvailableShift(AvailableShiftModel shift) => shift.DenySwap();

        /// <summary>
        /// The same actions by shift id, for the details page, which reads the pair as
        /// (needCallAction, needBack).
        /// </summary>
        public Task<(bool success, bool needtoReload)> CancelShiftAsync(long shiftId) => new AvailableShiftModel { Id = shiftId }.CancelPickUp();

        /// <summary>
        /// A model with only Id set is enough, because DenySwap reads nothing else from the shift.
        /// </summary>
        public Task<(bool success, bool needtoReload)> DenyShiftAsync(long shiftId) => new AvailableShiftModel { Id = shiftId }.DenySwap();

        public async Task<ServiceResult<IList<ShiftNoteModel>>> GetShiftNotesAsync(DateTime date, bool withCache)
        {
            var result = await ApiService.GetShiftNotes(date).ConfigureAwait(false);
            var noteModel = result.ToServiceResult<IList<ShiftNoteModel>>();
            // Both operands are plain bools, so & works as a logical and. A failed call, or one
            // without caching, leaves the previous cache untouched.
            if (noteModel.Success & withCache)
            {
                ShiftNotes = noteModel.Data;
            }
            return noteModel;
        }
    }
}

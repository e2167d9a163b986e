/*
 * Shows the shift notes for PopulateDate, read from the schedule service or the available-shifts
 * service depending on IsMyShift. On population, notes already held in that service's ShiftNotes
 * list are used once and then cleared; if there are none, they are fetched with
 * GetShiftNotesAsync. Both paths end in SetData, which groups the notes for display and leaves the
 * page when no group results. The refresh command skips the held list and always fetches.
 */
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Services;
using Common.ViewModels;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.ShiftNotes;
using NordaTia.Resources.Multilingual;
using NordaTia.Infrastructure.Helpers;
using Common.Analytics;

namespace NordaTia.ViewModels.ShiftNotes
{
    [AnalyticsPage("ShiftNotes")]
    public class ShiftNotesViewModel : BaseNavigationPageViewModel
    {
        protected MyScheduleService MyScheduleService;
        protected AvailableShiftsService AvailableShiftsService;
        public ICommand RefreshShiftNotesCommand { get; set; }

        public ShiftNotesViewModel()
        {
            PageTitle = Labels.ShiftNotesDetails;
            MyScheduleService = IoC.Container.Resolve<MyScheduleService>();
            AvailableShiftsService = IoC.Container.Resolve<AvailableShiftsService>();

            // IsRefreshing stays true for the whole fetch. It is cleared only after GetShiftNotes
            // returns, whether the call succeeded or the error was shown.
            RefreshShiftNotesCommand = new ThreadSafeCommand(
                async () =>
                {
                    IsRefreshing = true;
                    await GetShiftNotes().ConfigureAwait(false);
                    IsRefreshing = false;
                }, 300);
        }
        public IList<BaseViewModel> ShiftNotesDatesSource { get; set; }

        public DateTime PopulateDate { get; set; }
        public bool IsMyShift { get; set; }
        protected async override Task PopulateDataAsync()
        {
            IList<ShiftNoteModel> notes = IsMyShift ? MyScheduleService.ShiftNotes : AvailableShiftsService.ShiftNotes;

            // A null or empty held list falls through to a service call for PopulateDate.
            if (notes == null || notes.Count == 0)
            {
                await GetShiftNotes().ConfigureAwait(false);
            }
            else
            {
                // The held notes are consumed here. After grouping, the same service's list is
                // cleared, so the next population fetches instead.
                await SetData(notes).ConfigureAwait(false);
                (IsMyShift ? MyScheduleService.ShiftNotes : AvailableShiftsService.ShiftNotes).Clear();
            }

            await base.PopulateDataAsync().ConfigureAwait(false);
        }

        private async Task GetShiftNotes()
        {
            ServiceResult<IList<ShiftNoteModel>> result = await (IsMyShift ? MyScheduleService.GetShiftNotesAsync(PopulateDate, false) : AvailableShiftsService.GetShiftNotesAsync(PopulateDate, false))
                .ConfigureAwait(false);

            // On failure only the error is shown, and ShiftNotesDatesSource keeps its previous
            // value.
            if (result.Success)
            {
                await SetData(result.Data).ConfigureAwait(false);
            }
            else
            {
                await ShowError(result).ConfigureAwait(false);
            }
        }

        private async Task SetData(IList<ShiftNoteModel> shiftNotes)
        {
            ShiftNotesDatesSource = ShiftNotesHelper.GetShiftNotesGroups(shiftNotes);
            OnPropertyChanged(nameof(ShiftNotesDatesSource));
            // No groups means the notes are gone. The spinner is stopped before the alert is
            // shown, and the page then navigates back.
            if (!ShiftNotesDatesSource.Any())
            {
                IsRefreshing = false;
                await ShiftNotesHelper.ShowNoteRemovedAlert().ConfigureAwait(false);
                Back();
            }
        }
    }
}

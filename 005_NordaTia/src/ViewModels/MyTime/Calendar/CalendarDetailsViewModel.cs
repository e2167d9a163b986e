/*
 * Backs the calendar details filter page. Its items come from CalendarDetailsHelper, and one
 * shared command recomputes HasChanges whenever any selectable row is toggled. Save writes the
 * inverted check states into the calendar settings and pops the page. Restore puts the checks back
 * to SelectedItems. Both coordinate with CalendarTabViewModel through its static
 * NeedPopulateDataOnAppearing flag.
 */
using Common.Analytics;
using Common.Infrastructure;
using Common.Services;
using Core.Extensions;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NordaTia.ViewModels.MyTime.Calendar
{
    [AnalyticsPage("CalendarDetails")]
    public class CalendarDetailsViewModel : MultiSelectViewModel
    {
        /// <summary>
        /// One command instance is shared by every selectable row, so any toggle re-evaluates the
        /// whole list.
        /// </summary>
        private readonly ICommand _checkChangeCommand;

        public CalendarDetailsViewModel()
        {
            PageTitle = Labels.CalendarDetails;
            _checkChangeCommand = new ThreadSafeCommand(CheckChange);

            SetItems();
            // Cleared so the calendar tab, when it reappears after this page, only sets
            // IsFilterUpdated instead of reloading from the server.
            CalendarTabViewModel.NeedPopulateDataOnAppearing = false;
        }

        public void Restore()
        {
            if (SelectedItems != null)
            {
                // Rows with a default Model are skipped. Each remaining row is checked only if its
                // Id is in SelectedItems.
                Items
                    .Where(x => x.Model != default)
                    .ForEach(x => x.IsChecked = SelectedItems.Contains(x.Id));
            }

            // Set back to true so the calendar tab reloads its data the next time it appears.
            CalendarTabViewModel.NeedPopulateDataOnAppearing = true;
        }

        public override Task Save(object arg)
        {
            // Every non-default Model is cast to AvailabilityType below. First throws if no row of
            // a required type exists, so the generated list must contain Shift, NotAvailable and
            // AvailablePending rows, and a Preferred row when that feature is on.
            var items = Items
                .Where(x => x.Model != default)
                .ToList();
            // A hidden flag is the inverse of the check: an unchecked row hides that type on the
            // calendar.
            AppSettings.Instance.CalendarSettings.IsShiftHidden =
                !items.First(x => (Models.Enums.AvailabilityType)x.Model == Models.Enums.AvailabilityType.Shift).IsChecked;
            AppSettings.Instance.CalendarSettings.IsNotAvailableHidden =
                !items.First(x => (Models.Enums.AvailabilityType)x.Model == Models.Enums.AvailabilityType.NotAvailable).IsChecked;
            AppSettings.Instance.CalendarSettings.IsPendingAvailableHidden =
                !items.First(x => (Models.Enums.AvailabilityType)x.Model == Models.Enums.AvailabilityType.AvailablePending).IsChecked;
            if (AppSettings.Instance.UserControls.PreferredTimeEnabled)
            {
                AppSettings.Instance.CalendarSettings.IsPreferredHidden =
                    !items.First(x => (Models.Enums.AvailabilityType)x.Model == Models.Enums.AvailabilityType.Preferred)
                        .IsChecked;
            }

            // NeedPopulateDataOnAppearing stays false here, so the tab only marks the filter as
            // updated on return.
            Nav.Instance.Pop();
            return Task.CompletedTask;
        }

        private void SetItems()
        {
            Items = CalendarDetailsHelper.GenerateItems();
            Items.OfType<CalendarDetailsSelectableModel>().ForEach(x => x.CheckChangeCommand = _checkChangeCommand);
        }

        private void CheckChange()
        {
            // The page has changes if at least one row differs from its initial state.
            HasChanges = Items.OfType<CalendarDetailsSelectableModel>().Any(x => x.HasChanges);
        }
    }
}

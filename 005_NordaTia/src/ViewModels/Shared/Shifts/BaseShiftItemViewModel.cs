/*
 * A swipeable shift row built on SwipeCellViewModel. Assigning Model stores the shift and rebuilds
 * the swipe actions through UpdateAvailableActions. The time and hours strings are read from Model
 * on every access. Tapping closes any open swipe menu, records an open event and pushes the shift
 * details page. CoworkersCommand closes the menu and pushes the coworkers page, passing whether
 * this row is a MySchedule shift.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Analytics;
using Common.Extensions;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Services;
using Common.UI.CustomControls;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Models.Shift;
using NordaTia.Pages.CoWorkers;
using NordaTia.Pages.ShiftDetails;
using NordaTia.Resources;
using Xamarin.Forms;
using Labels = NordaTia.Resources.Multilingual.Labels;

namespace NordaTia.ViewModels.Shared.Shifts
{
    public abstract class BaseShiftItemViewModel : SwipeCellViewModel
    {
        private ShiftModel _model;

        private ICommand _coworkersCommand;

        public ShiftModel Model
        {
            get => _model;
            set
            {
                _model = value;
                // Each Model assignment rebuilds RightActions, which IsShiftInactive depends on.
                UpdateAvailableActions();
            }
        }

        /// <summary>
        /// Model is dereferenced with no null check, so it must be assigned before any of these
        /// strings are read. "t" is the current culture's short time pattern.
        /// </summary>
        public string StartTime => Model.InTime.ToString("t");

        /// <summary>
        /// A shift with no out time shows an empty end time.
        /// </summary>
        public string EndTime => Model.OutTime?.ToString("t") ?? string.Empty;

        /// <summary>
        /// The number is formatted with ToNumberString and followed by the localized hours label;
        /// when there are no hours the string is empty.
        /// </summary>
        public string Hours => Model.Hours.HasValue ? $"{Model.Hours.Value.ToNumberString()} {Labels.Hours}" : string.Empty;

        public virtual bool IsTimeHighlighted => false;

        /// <summary>
        /// The row counts as inactive when RightActions exists but is empty. With a null list the
        /// comparison is null == 0, which is false.
        /// </summary>
        public virtual bool IsShiftInactive => RightActions?.Count == 0;

        public virtual ImageSource ShiftImageSource => null;

        public ICommand CoworkersCommand => _coworkersCommand ?? (_coworkersCommand = new ThreadSafeCommand(async () =>
        {
            SwipeableCell.HideOpenedSlideMenu();
            // The type test yields the flag passed to CoworkersPage.
            var isMyShift = this is MySchedule.ShiftItemViewModel;
            await Nav.Instance.Push(() => new CoworkersPage(Model.Id, isMyShift)).ConfigureAwait(false);
        }));

        protected bool IsCoworkersVisible => AppSettings.Instance.UserControls.CowokersVisible;

        protected override async void TapCommandHandler()
        {
            SwipeableCell.HideOpenedSlideMenu();
            // The event name is "My" prefixed to the page name that GetPageName derives from the
            // ShiftDetailsViewModel type.
            AnalyticsService.Instance.TrackEvent(new OpenEvent("My" + PageViewModelExtension.GetPageName(typeof(ViewModels.ShiftDetails.ShiftDetailsViewModel)), Model.Id));
            // Details always open with MySchedule as the action source, whichever subclass was
            // tapped.
            await Nav.Instance.Push(() => new ShiftDetailsPage(Model.Id, MenuActionSource.MySchedule)).ConfigureAwait(false);
        }
    }
}

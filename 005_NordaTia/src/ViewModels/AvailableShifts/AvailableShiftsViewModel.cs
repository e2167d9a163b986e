/*
 * Lists the available shifts for the range picked in DateRangeViewModel and lets the user pick up
 * a shift, cancel a pick-up or deny a swap from each row's swipe menu. PopulateDataAsync loads the
 * range, fetches shifts from AvailableShiftsService and builds grouped rows. Each row gets the
 * page's three shared command instances. Every action goes through RunMenuAction, which queues a
 * success toast in the static ToastMessage; the next PopulateDataAsync shows and clears it.
 * SwapInfoItemViewModel formats the other shift in a swap for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Extensions;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Services;
using Common.UI.CustomControls;
using Common.ViewModels;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Enums;
using NordaTia.Models.Shift;
using NordaTia.Pages.AvailableShiftDetails;
using NordaTia.ViewModels.AvailableShiftDetails;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.Shared;
using NordaTia.ViewModels.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.ViewModels.AvailableShifts
{
    [AnalyticsPage("AvailableShifts")]
    public class AvailableShiftsViewModel : BaseDetailPageViewModel
    {
        #region Private Fields

        /// <summary>
        /// Starts at construction time and is reset whenever Items is replaced by a different list.
        /// </summary>
        private DateTime _refreshTime = DateTime.Now;
        private IList<ShiftGroupViewModel> _shiftItems;
        private ICommand _pickUpCommand;
        private ICommand _cancelPickUpCommand;
        private ICommand _denySwapCommand;
        private bool _isLocationHeaderVisible;
        private string _locationName;


        #endregion

        #region Public Properties

        /// <summary>
        /// Static, so a queued message outlives this instance and any reload; it is set by
        /// RunMenuAction on success and consumed once by PopulateDataAsync.
        /// </summary>
        public static string ToastMessage { get; set; }

        protected AvailableShiftsService ShiftsService { get; } = Common.Infrastructure.IoC.Container.Resolve<AvailableShiftsService>();

        public AvailableShiftsViewModel()
        {
        }

        /// <summary>
        /// Falls back to today while no DateRangeViewModel has been assigned.
        /// </summary>
        public DateTime Date =>
            DateRangeViewModel?.CurrentDate ?? DateTime.Today;

        public DateRangeViewModel DateRangeViewModel { get; set; }

        public IList<ShiftGroupViewModel> Items
        {
            get => _shiftItems;
            set
            {
                // SetProperty returns true only when the value actually changes, so assigning the
                // same list keeps the old timestamp.
                if (SetProperty(ref _shiftItems, value))
                {
                    _refreshTime = DateTime.Now;
                    OnPropertyChanged(nameof(RefreshedAtTime));
                }
            }
        }

        public bool IsLocationHeaderVisible
        {
            get => _isLocationHeaderVisible;
            set => SetProperty(ref _isLocationHeaderVisible, value);
        }
        
        public string LocationName
        {
            get => _locationName;
            set => SetProperty(ref _locationName, value);
        }

        /// <summary>
        /// The "t" format gives the short time pattern of the current culture.
        /// </summary>
        public string RefreshedAtTime =>
            string.Format(Resources.Multilingual.Labels.RefreshedAt, _refreshTime.ToString("t"));

        public override ICommand RefreshCommand
        {
            get =>
                _refreshCommand ?? (_refreshCommand = new ThreadSafeCommand(() =>
                {
                    AnalyticsService.TrackEvent(new RefreshEvent(this.GetPageName()));
                    PopulateData();
                }));
        }

        /// <summary>
        /// The command parameter must be an AvailableShiftModel, or the cast throws
        /// InvalidCastException; rows pass their Model as CommandParameter.
        /// </summary>
        public ICommand PickUpCommand =>
            _pickUpCommand ?? (_pickUpCommand = new ThreadSafeCommand(async model =>
            {
                var shiftModel = (AvailableShiftModel)model;

                // The analytics callback runs only when the service reports success.
                await RunMenuAction(() => ShiftsService.PickUp(shiftModel), Resources.Multilingual.Messages.AvailableShiftPickUpSuccess,
                    () =>
                    {
                        AnalyticsService.TrackEvent(new PickUpEvent(shiftModel.ShiftRequestType, shiftModel.Id, false));
                    }).ConfigureAwait(false);
            }));

        public ICommand CancelPickUpCommand =>
            _cancelPickUpCommand ?? (_cancelPickUpCommand = new ThreadSafeCommand(async model =>
            {
                var shiftModel = (AvailableShiftModel)model;

                await RunMenuAction(() => ShiftsService.CancelPickUp(shiftModel), Resources.Multilingual.Messages.AvailableShiftCancelPickUpSuccess,
                    () =>
                    {
                        AnalyticsService.TrackEvent(new CancelEvent(ActionObject.PickUpRequest, shiftModel.Id, false));
                    }).ConfigureAwait(false);
            }));

        public ICommand DenySwapCommand =>
            _denySwapCommand ?? (_denySwapCommand = new ThreadSafeCommand(async model =>
            {
                var shiftModel = (AvailableShiftModel)model;

                await RunMenuAction(() => ShiftsService.DenyAvailableShift(shiftModel), Resources.Multilingual.Messages.AvailableShiftSwapDenySuccess,
                    () =>
                    {
                        AnalyticsService.TrackEvent(new DenyEvent(shiftModel.Id, false));
                    }).ConfigureAwait(false);
            }));
        #endregion

        #region Public Methods
        protected override async Task PopulateDataAsync()
        {
            PageTitle = Resources.Multilingual.Labels.AvailableShifts;
            // Clearing first keeps a stale list and location off screen while loading; a non-null
            // Items becoming null also stamps a new refresh time.
            LocationName = null;
            Items = null;
            // Shows the toast queued by the last successful action, then clears it so it appears
            // only once.
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                ToastView.ShowToast(ToastMessage, Resources.AppResources.Styles.ToastViewStyle, 3000);
                ToastMessage = null;
            }

            await base.PopulateDataAsync().ConfigureAwait(false);

            // Shifts are fetched only when LoadDateRange returns true; otherwise Items stays null.
            if (await DateRangeViewModel.LoadDateRange().ConfigureAwait(false))
            {
                var result = await ShiftsService.GetShiftsAsync(DateRangeViewModel.InDate, DateRangeViewModel.OutDate).ConfigureAwait(false);
                if (result.Success)
                {
                    // Every row shares this view model's command instances, so executing a command
                    // always acts through this page's service and reload logic. LoadShiftNote is
                    // handed over as the callback for loading notes by date.
                    Items = ShiftGroupHelper.CreateGroups(result.Data, AppSettings.Instance.UserControls.MessageCenterEnabled, availableShiftModel => new ShiftItemViewModel 
                    {
                        PickUpCommand = PickUpCommand,
                        CancelPickUpCommand = CancelPickUpCommand, 
                        DenySwapCommand = DenySwapCommand, 
                        Model = availableShiftModel 
                    }, LoadShiftNote);

                    // Distinct is lazy and is enumerated twice below. Example: locations A, A, B
                    // give {A, B}, so LocationName is A and the header is hidden; all A shows the
                    // header with A; no shifts give null and a hidden header.
                    var locationNames = result.Data.Select(x => x.LocationName).Distinct();
                    LocationName = locationNames.FirstOrDefault();
                    IsLocationHeaderVisible = locationNames.Count() == 1;
                }
                else
                {
                    await BaseApp.ShowError(result, null).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// func returns (success, refresh): Item1 decides the toast and callback, and Item2 decides
        /// whether to reload.
        /// </summary>
        private async Task RunMenuAction(Func<Task<(bool success, bool refresh)>> func, string toastMessage, Action onSuccessAction = null)
        {
            // Closes any open swipe menu before the action starts.
            SwipeableCell.HideOpenedSlideMenu();
            IsLoading = true;
            var result = await func.Invoke().ConfigureAwait(false);
            if (result.Item1)
            {
                ToastMessage = toastMessage;
                onSuccessAction?.Invoke();
            }

            // On refresh, PopulateData reloads and thereby shows the queued toast. Without
            // refresh, only the loading flag is cleared here, and a queued toast waits for the
            // next load.
            if (result.Item2)
            {
                PopulateData();
            }
            else
            {
                IsLoading = false;
            }
        }

        private async Task LoadShiftNote(DateTime date)
        {
            // Passes the notes request for this date, with its flag set to true, to the shared
            // helper together with this view model.
            await ShiftNotesHelper.LoadShiftNote(ShiftsService.GetShiftNotesAsync(date, true), date, this, false).ConfigureAwait(false);
        }

        #endregion
    }

    public class ShiftItemViewModel : BaseShiftItemViewModel
    {
        /// <summary>
        /// Hides the base Model with a typed view; the getter yields null when the base model is
        /// not an AvailableShiftModel.
        /// </summary>
        public new AvailableShiftModel Model
        {
            get => base.Model as AvailableShiftModel;
            set
            {
                base.Model = value;
                // The value must not be null, because Model.SwapInfo is read right after. A model
                // without SwapInfo leaves any earlier SwapInfo in place.
                if (Model.SwapInfo != null)
                {
                    SwapInfo = new SwapInfoItemViewModel(Model.SwapInfo, Model.ShiftStartDate);
                }
            }
        }

        public SwapInfoItemViewModel SwapInfo { get; private set; }

        public bool HasMessage => !string.IsNullOrWhiteSpace(Model?.Message);

        /// <summary>
        /// Requires Model.SwapInfo to be set, as it is dereferenced directly.
        /// </summary>
        public bool ShouldDisplayLocationName => Model.LocationId != Model.SwapInfo.LocationId;

        public override ImageSource ShiftImageSource
        {
            get
            {
                // The cancel icon takes precedence over the request type; only Open requests get
                // the post icon, and others get none.
                if (Model.DisplayCancelBtn)
                {
                    return ImageSource.FromFile("take_back");
                }

                switch (Model.ShiftRequestType)
                {
                    case ShiftRequestType.Open:
                        return ImageSource.FromFile("post");
                    default:
                        return null;
                }
            }
        }

        public ICommand PickUpCommand { get; set; }

        public ICommand CancelPickUpCommand { get; set; }

        public ICommand DenySwapCommand { get; set; }

        /// <summary>
        /// Highlighted only when the shift overrides NA availability and is not inactive.
        /// </summary>
        public override bool IsTimeHighlighted => Model.OverridesNaAvailability && !IsShiftInactive;

        protected override void UpdateAvailableActions()
        {
            // LeftAction is assigned only when coworkers are visible; otherwise it is left
            // unchanged.
            if (IsCoworkersVisible)
            {
                LeftAction = new ContextActionViewModel
                {
                    Text = Resources.Multilingual.Labels.CoworkersMenuItem,
                    Color = Resources.AppResources.Colors.AppColors.MainOrange,
                    Command = CoworkersCommand
                };
            }

            // Right actions appear in a fixed order, Deny, PickUp, Cancel, one per enabled Display
            // flag. The list replaces RightActions every time, even when empty.
            var actions = new List<ContextActionViewModel>();
            if (Model.DisplayDenyBtn)
            {
                actions.Add(new ContextActionViewModel
                {
                    Text = Resources.Multilingual.Labels.Deny,
                    Color = Resources.AppResources.Colors.AppColors.AdditionalGray,
                    Command = DenySwapCommand,
                    CommandParameter = Model
                });
            }
            if (Model.DisplayPickupBtn)
            {
                actions.Add(new ContextActionViewModel
                {
                    Text = Resources.Multilingual.Labels.PickUp,
                    Color = Resources.AppResources.Colors.AppColors.MainOrange,
                    Command = PickUpCommand,
                    CommandParameter = Model
                });
            }
            if (Model.DisplayCancelBtn)
            {
                actions.Add(new ContextActionViewModel
                {
                    Text = Common.Resources.Multilingual.CommonLabels.Cancel,
                    Color = Resources.AppResources.Colors.AppColors.MainOrange,
                    Command = CancelPickUpCommand,
                    CommandParameter = Model
                });
            }

            RightActions = actions;
        }

        /// <summary>
        /// Logs the open event for the details page, closes swipe menus, then pushes the details
        /// page for this shift's Id.
        /// </summary>
        protected override async void TapCommandHandler()
        {
            AnalyticsService.Instance.TrackEvent(new OpenEvent(typeof(AvailableShiftDetailsViewModel).GetPageName(), Model.Id));
            SwipeableCell.HideOpenedSlideMenu();
            await Nav.Instance.Push(() => new AvailableShiftDetailsPage(Model.Id)).ConfigureAwait(false);
        }
    }

    public class SwapInfoItemViewModel : BaseViewModel
    {
        public SwapInfoItemViewModel(ShiftModel swapInfo, DateTime swapDate)
        {
            Model = swapInfo;
            // Only the month numbers are compared, not the years. In the same month the text is
            // weekday, newline, day number, for example three-letter weekday then 5. In another
            // month a month abbreviation line is inserted between them.
            StartDateString = Model.ShiftStartDate.Month == swapDate.Month
                ? $"{Model.ShiftStartDate:ddd}{Environment.NewLine}{Model.ShiftStartDate.Day}"
                : $"{Model.ShiftStartDate:ddd}{Environment.NewLine}{Model.ShiftStartDate:MMM}{Environment.NewLine}{Model.ShiftStartDate.Day}";
        }

        public ShiftModel Model { get; }

        public string StartDateString { get; }

        #region Time section

        /// <summary>
        /// When OutTime is null, the second line is empty.
        /// </summary>
        public string TimeString => Model.InTime.ToString("t") + Environment.NewLine + Model.OutTime?.ToString("t");

        #endregion

        #region Hours section

        /// <summary>
        /// Hours is in hours, for example 7.5 becomes a TimeSpan of 7 h 30 min before ToHoursString
        /// formats it. The result is null when Hours has no value.
        /// </summary>
        public string HoursString => Model.Hours.HasValue ? TimeSpan.FromHours(Model.Hours.Value).ToHoursString() : null;

        #endregion
    }
}

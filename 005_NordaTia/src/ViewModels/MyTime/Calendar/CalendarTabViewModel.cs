/*
 * Drives the calendar tab: it loads one month of calendar data for the selected date, tracks the
 * selected day, and feeds that day's events into a DayEventsListViewModel. Changing the selected
 * date to another month triggers a reload. Choosing a day updates the event list, the shared
 * CalendarViewModel date and the add button. OnAppearing decides between a full reload and a
 * filter refresh using a static flag that the details page sets, and it shows any pending toast
 * messages. Actions from the day list (cancel time off, take back shift) and from the add button
 * (time-off request, available time) run through thread-safe commands.
 */
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Models;
using Common.Resources.Multilingual;
using Common.Services;
using Common.UI.CustomControls;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.MyTime;
using NordaTia.Models.Shift;
using NordaTia.Pages.MyTime;
using NordaTia.Resources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Calendar;
using NordaTia.Views.MyTime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.Calendar
{
    public class CalendarTabViewModel : BaseTabViewModel
    {
        protected MyTimeService MyTimeService;
        protected AnalyticsService AnalyticsService;
        /// <summary>
        /// Location-local date and time from the last successful load, passed to the time-off
        /// request page as its reference date.
        /// </summary>
        private DateTime _locationDate = DateTime.MinValue;
        /// <summary>
        /// MinValue marks "not yet read"; the getter then loads the saved date from the calendar
        /// settings.
        /// </summary>
        private DateTime _selectedDate = DateTime.MinValue;
        private CalendarDayModel _selectedDay;
        private CalendarViewModel _currentMonthViewModel;
        private bool _isFilterUpdated;
        private ThreadSafeCommand _calendarDayTapped;

        /// <summary>
        /// Static so other code can leave a one-time message; ShowActionResultToast displays it
        /// once and clears it.
        /// </summary>
        public static string ActionResultMessage { get; set; }

        /// <summary>
        /// Static so the calendar details page can ask this tab to skip its next reload;
        /// OnAppearing resets it to true after each use.
        /// </summary>
        public static bool NeedPopulateDataOnAppearing { get; set; } = true;

        public DateTime SelectedDate
        {
            get
            {
                if (_selectedDate == DateTime.MinValue)
                {
                    _selectedDate = AppSettings.Instance.CalendarSettings.SelectedDate;
                }

                return _selectedDate;
            }

            set
            {
                // The setter compares against the field, not the getter, so while the field is
                // still MinValue (year 1) almost any value counts as a new month.
                var isNewMonth = value.Year != _selectedDate.Year || value.Month != _selectedDate.Month;
                var isCurrentMonth = value.Year == DateTime.Today.Year && value.Month == DateTime.Today.Month;

                // Subtracting Day - 1 days gives the 1st: for the 20th, AddDays(-19) lands on day
                // 1.
                var firstDayOfMonth = value.Date.AddDays(-value.Day + 1);
                // Within the same month the exact date is kept. On a month change it snaps to
                // today if that month is the current one, otherwise to the 1st of the month.
                var dateToSet = isNewMonth
                    ? isCurrentMonth
                        ? DateTime.Today
                        : firstDayOfMonth
                    : value;

                // A reload happens only when the stored value actually changes and the month
                // differs.
                if (SetProperty(ref _selectedDate, dateToSet, nameof(SelectedDate)) && isNewMonth)
                {
                    PopulateData();
                }
            }
        }

        public bool IsFilterUpdated
        {
            get => _isFilterUpdated;
            set => SetProperty(ref _isFilterUpdated, value);
        }

        public CalendarDayModel SelectedDay
        {
            get => _selectedDay;
            set
            {
                if (SetProperty(ref _selectedDay, value))
                {
                    SelectedDayViewModel.SelectedDay = SelectedDay;
                    // An empty day keeps the current date. A non-empty day from another month goes
                    // through the month-change branch of SelectedDate and so triggers a reload.
                    SelectedDate = SelectedDay != null && !SelectedDay.IsEmpty
                        ? SelectedDay.Date
                        : SelectedDate;
                    // CalendarViewModel.SelectedDate is accessed through the type, so it is shared
                    // state that the calendar control reads.
                    CalendarViewModel.SelectedDate = SelectedDate;
                    OnPropertyChanged(nameof(IsAddButtonVisible));
                }
            }
        }

        public CalendarViewModel CurrentMonthViewModel
        {
            get => _currentMonthViewModel;
            set
            {
                SetProperty(ref _currentMonthViewModel, value);
                // This runs even when the same model is assigned again. It re-selects the day that
                // matches SelectedDate in the new month, which refreshes the day list and the add
                // button.
                SelectedDay = _currentMonthViewModel.GetSelectedDayModel(SelectedDate);
            }
        }

        public DayEventsListViewModel SelectedDayViewModel { get; }

        /// <summary>
        /// Visible when the selected day allows at least one of the two create actions; false when
        /// no day is selected.
        /// </summary>
        public bool IsAddButtonVisible => CanRequestTimeOff || CanAddAvailableTime;

        public bool CanRequestTimeOff => _selectedDay?.IsAddTimeOffPossible ?? false;

        public bool CanAddAvailableTime => _selectedDay?.IsAddAvailableTimePossible ?? false;

        public ICommand ChooseActionCommand { get; set; }

        public ThreadSafeCommand CalendarDayTappedCommand =>
            _calendarDayTapped ?? (_calendarDayTapped = new ThreadSafeCommand(param =>
            {
                var selectedDay = (CalendarDayModel)param;
                SelectedDay = selectedDay;
            }));

        public CalendarTabViewModel()
        {
            MyTimeService = IoC.Container.Resolve<MyTimeService>();
            AnalyticsService = AnalyticsService.Instance;
            // The day list receives the data loader and its action commands here. RefreshCommand
            // is copied from the base as it is at construction time.
            ChooseActionCommand = new ThreadSafeCommand(async () => await ChooseAction().ConfigureAwait(false));

            SelectedDayViewModel = new DayEventsListViewModel
            {
                Loader = new DataLoader(Load),
                CancelTimeOffCommand = new ThreadSafeCommand(async param =>
                    await CancelTimeOff((TimeOffModel)param).ConfigureAwait(false)),
                TakeBackShiftCommand = new ThreadSafeCommand(async param =>
                    await TakeBackShift((ScheduleShiftModel)param).ConfigureAwait(false)),
                RefreshCommand = RefreshCommand
            };
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Skipped while a load is in progress, so toasts and reloads are not triggered over
            // it.
            if (IsLoading)
            {
                return;
            }

            if (!string.IsNullOrEmpty(MyTimeService.SubmitTimeOffRequestMessage))
            {
                ToastMessage = Labels.SuccessTimeOffRequest;
                MyTimeService.SubmitTimeOffRequestMessage = null;
            }

            ShowActionResultToast();

            if (NeedPopulateDataOnAppearing)
            {
                PopulateData();
            }
            else
            {
                // The details page asked to skip the reload, so only the filter-updated flag is
                // raised for the view to re-apply settings.
                IsFilterUpdated = true;
            }

            NeedPopulateDataOnAppearing = true;
        }

        protected override async Task PopulateDataAsync()
        {
            // The field is cleared without notification so that the SelectedDay assignment in the
            // CurrentMonthViewModel setter counts as a change, even for the same day.
            _selectedDay = null;
            await base.PopulateDataAsync().ConfigureAwait(false);

            var response = await MyTimeService.GetCalendarDataAsync(SelectedDate).ConfigureAwait(false);
            if (response.Success)
            {
                _locationDate = response.Data.LocationDateTime;
                CurrentMonthViewModel = CalendarViewModel.FromModel(response.Data, SelectedDate, CalendarDayTappedCommand);
            }
            else
            {
                // On failure the error is shown and an empty month model is set, with the shared
                // calendar date kept in sync.
                await BaseApp.ShowError(response).ConfigureAwait(false);
                CalendarViewModel.SelectedDate = SelectedDate;
                CurrentMonthViewModel = new CalendarViewModel();
            }

            // On Android with the calendar collapsed, the day list's refresh indicator is stopped
            // here explicitly.
            if (Device.RuntimePlatform == Device.Android &&
                CalendarViewModel.IsCollapsed)
            {
                SelectedDayViewModel.IsRefreshing = false;
            }
        }

        private void ShowActionResultToast()
        {
            if (string.IsNullOrEmpty(ActionResultMessage))
            {
                return;
            }

            ToastView.ShowToast(ActionResultMessage, AppResources.Styles.ToastViewStyle);
            ActionResultMessage = null;
        }

        /// <summary>
        /// Only actions the selected day allows are offered. The choice is matched by its label
        /// text, and the available-time label embeds the selected date, so both sides use the same
        /// formatted string.
        /// </summary>
        private async Task ChooseAction()
        {
            var actionSheetOptions = new List<string>();
            var availableTime = string.Format(Labels.AvailableTime, _selectedDate.ToShortDateString());
            if (CanRequestTimeOff)
            {
                actionSheetOptions.Add(Labels.TimeOffRequest);
            }

            if (CanAddAvailableTime)
            {
                actionSheetOptions.Add(availableTime);
            }

            var result = string.Empty;
            // The action sheet must run on the main thread; its result comes back through the
            // captured variable.
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                result = await BaseApp.NavPage.DisplayActionSheet(
                    title: Labels.Create,
                    cancel: CommonLabels.Cancel,
                    destruction: null,
                    buttons: actionSheetOptions.ToArray()).ConfigureAwait(false);
            }).ConfigureAwait(false);

            if (result == Labels.TimeOffRequest)
            {
                await Nav.Instance.Push(
                        () => new TimeOffRequestPage(_locationDate.Date, _selectedDate.Date))
                    .ConfigureAwait(false);
            }

            if (result == availableTime)
            {
                // The earliest NotAvailable availability of the day supplies the start and end
                // times that prefill the add-available-time page.
                var availabilityModel = _selectedDay.Availabilities?
                    .Where(x => x.AvailabilityType == Models.Enums.AvailabilityType.NotAvailable)
                    .OrderBy(x => x.StartDateTime)
                    .FirstOrDefault();

                await Nav.Instance.Push(
                        () => new AddAvailableTimePage(availabilityModel.StartDateTime, availabilityModel.EndDateTime))
                    .ConfigureAwait(false);
            }
        }

        private async Task CancelTimeOff(TimeOffModel model)
        {
            await CancelTimeOffHelper.ShowCancellationPopUp(model, this).ConfigureAwait(false);
        }

        private async Task TakeBackShift(ScheduleShiftModel model)
        {
            // IsLoading stays set during the take-back. It is cleared here only when no data
            // refresh follows.
            IsLoading = true;
            var (success, needRefreshData) = await model.TakeBack().ConfigureAwait(false);

            if (success)
            {
                AnalyticsService.TrackEvent(new ShiftEvent(ActionObject.TakeBack, model.Id));
                ActionResultMessage = Labels.TakeBackSuccess;
                ShowActionResultToast();
            }

            if (needRefreshData)
            {
                PopulateData();
            }
            else
            {
                IsLoading = false;
            }
        }
    }
}

/*
 * Edits one day's available-time range and submits it. InitTimes must run first: it fixes Date
 * from the start time, sets the all-day toggle and sets up both time rows, whose change commands
 * adjust the end and validate the range. Toggling all-day hides the rows and clears the error.
 * Save turns the toggle and row times into a start and end on Date and posts them through
 * MyTimeService. On success it pops the page and shows a toast.
 */
using Autofac;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Models;
using Common.Services;
using Common.UI.CustomControls;
using NordaTia.Infrastructure.DataServices;
using NordaTia.ViewModels.MyProfile;
using NordaTia.ViewModels.MyTime.Calendar;
using System;
using Xamarin.Forms;
using Multilingual = NordaTia.Resources.Multilingual;

namespace NordaTia.ViewModels.MyTime.TimeOffRequest
{
    [AnalyticsPage("AddAvailableTime")]
    public class AddAvailableTimeViewModel : BaseNavigationPageViewModel
    {
        private bool _isSaveEnable = true;
        /// <summary>
        /// Pickers step in 15-minute increments; hours 9 and 10 are applied when all-day is turned
        /// off for a span of a day or more.
        /// </summary>
        private const int MINUTE_INTERVAL = 15;
        private const int DEFAULT_START_HOURS = 9;
        private const int DEFAULT_END_HOURS = 10;

        private readonly MyTimeService MyTimeService;

        public DateTime TimeOffDateStart { get; set; }
        public bool FromRestoreState { get; set; }

        public RowSwitchViewModel AllDayViewModel { get; }
            = new RowSwitchViewModel
            {
                Text = Multilingual.Labels.AllDay,
                IsVisible = true,
                IsToggled = false
            };

        public RowDateTimeViewModel StartTimeViewModel { get; }
            = new RowDateTimeViewModel
            {
                Text = Multilingual.Labels.Start,
                IsSelected = false,
                MinuteInterval = MINUTE_INTERVAL
            };

        public RowDateTimeViewModel EndTimeViewModel { get; }
            = new RowDateTimeViewModel
            {
                Text = Multilingual.Labels.End,
                IsSelected = false,
                MinuteInterval = MINUTE_INTERVAL
            };

        public AddAvailableTimeViewModel()
        {
            MyTimeService = Common.Infrastructure.IoC.Container.Resolve<MyTimeService>();
            AllDayViewModel.ChangedCommand = new Xamarin.Forms.Command(AdjustTimeFormat);
            StartTimeViewModel.UnselectAction = UselectAction;
            EndTimeViewModel.UnselectAction = UselectAction;
        }

        public bool IsSaveEnabled
        {
            get => _isSaveEnable;
            set => SetProperty(ref _isSaveEnable, value);
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime Date { get; set; }


        protected override bool IsCancelOnBackButton => true;

        public void InitTimes(DateTime? startTime, DateTime? endTime)
        {
            StartTime = startTime ?? DateTime.Today;
            EndTime = endTime ?? DateTime.Today;
            Date = StartTime.Date;
            PageTitle = string.Format(Multilingual.Labels.AvailableTime, Date.ToShortDateString());

            // A span of at least one day turns the toggle on, e.g. 00:00 to the next 00:00; two
            // null times both become today and give a zero span.
            AllDayViewModel.IsToggled = (EndTime - StartTime).TotalDays >= 1;

            InitStartDateTimeModel();
            InitEndDateTimeModel();
        }

        /// <summary>
        /// Sets the end-field error and disables Save for an invalid range.
        /// </summary>
        public void ValidateTimeRange()
        {
            // Invalid when the end is not after the start, except that an end of 00:00 means the
            // next midnight; != works as exclusive or. Start 09:00 and end 00:00 give true !=
            // true, so the range is valid. Start 10:00 and end 09:00 give true != false, so it is
            // invalid. Both at 00:00 give true != false, so it is invalid.
            bool isInvalid = (EndTimeViewModel.DateTime.TimeOfDay <= StartTimeViewModel.DateTime.TimeOfDay)
                != (EndTimeViewModel.DateTime.TimeOfDay.TotalHours == 0 && StartTimeViewModel.DateTime.TimeOfDay.TotalHours != 0);

            if (isInvalid)
            {
                EndTimeViewModel.Error = Multilingual.Labels.AvailableTimeValidationError;
                IsSaveEnabled = false;
            }
            else
            {
                EndTimeViewModel.Error = string.Empty;
                IsSaveEnabled = true;
            }
        }

        public override async System.Threading.Tasks.Task Save(object arg)
        {
            IsLoading = true;

            // All-day saves Date through the next midnight; otherwise the row times are laid on
            // Date, and an end of 00:00 means the next midnight, e.g. 09:00 to 00:00 on day D
            // saves D 09:00 to D+1 00:00.
            var start = AllDayViewModel.IsToggled
                ? Date
                : Date.Add(StartTimeViewModel.DateTime.TimeOfDay);

            var end = AllDayViewModel.IsToggled || EndTimeViewModel.DateTime.TimeOfDay.TotalHours == 0
                ? Date.AddDays(1)
                : Date.Add(EndTimeViewModel.DateTime.TimeOfDay);


            var result = await MyTimeService.AddAvailableTimeAsync(start, end).ConfigureAwait(false);

            // On success the page is popped before the toast; on failure it stays open and the
            // service result is shown as an error.
            if (result.Success)
            {
                await Nav.Instance.Pop().ConfigureAwait(false);

                ToastView.ShowToast(
                    Multilingual.Labels.AvailabilityChangesSubmitted,
                    NordaTia.Resources.AppResources.Styles.ToastViewStyle,
                    3000);
            }
            else
            {
                await Common.BaseApp.ShowError(result).ConfigureAwait(false);
            }

            IsLoading = false;

        }

        public override void Back()
        {
            // Sets the calendar tab's flag to FromRestoreState before the base back navigation
            // runs.
            CalendarTabViewModel.NeedPopulateDataOnAppearing = FromRestoreState;
            base.Back();
        }

        private void InitStartDateTimeModel()
        {
            StartTimeViewModel.MinimumDate = Date;
            StartTimeViewModel.MaximumDate = Date.AddDays(1);
            // DateTime is set before ChangedCommand is assigned, so the first setup doesn't
            // trigger CheckTime.
            StartTimeViewModel.DateTime = StartTime;
            StartTimeViewModel.ChangedCommand = new ThreadSafeCommand(() =>
            {
                CheckTime(true);
            });
            StartTimeViewModel.DatePickerMode = InlineDatePicker.DatePickerMode.Time;
        }

        private void InitEndDateTimeModel()
        {
            EndTimeViewModel.MinimumDate = Date;
            // For a span of a day or more, the limit is one day past EndTime; otherwise it is the
            // next midnight. E.g. an end at the next 00:00 gives a limit two days after Date.
            EndTimeViewModel.MaximumDate = (EndTime - Date).TotalDays >= 1d
                ? EndTime.AddDays(1)
                : Date.AddDays(1);

            EndTimeViewModel.DateTime = EndTime;
            EndTimeViewModel.ChangedCommand = new ThreadSafeCommand(() =>
            {
                CheckTime(false);
            });
            EndTimeViewModel.DatePickerMode = InlineDatePicker.DatePickerMode.Time;
        }

        private void CheckTime(bool isStartDate)
        {
            // Only a start change can move the end. When the start reaches or passes the end, the
            // end moves to one hour after the start. If that time of day is one hour or less, the
            // end snaps to 00:00 of its own date instead. E.g. start 14:00 over end 13:00 gives
            // 15:00; start 23:30 gives 00:30, so the end becomes 00:00.
            if (isStartDate && StartTimeViewModel.DateTime.TimeOfDay >= EndTimeViewModel.DateTime.TimeOfDay)
            {
                var nextHour = StartTimeViewModel.DateTime.AddHours(1);

                if (Math.Abs((nextHour.TimeOfDay - new TimeSpan()).TotalHours) > 1d)
                {
                    EndTimeViewModel.DateTime = nextHour;
                }
                else
                {
                    EndTimeViewModel.DateTime = EndTimeViewModel.DateTime.Date; 
                }
            }

            ValidateTimeRange();
        }

        private void AdjustTimeFormat()
        {
            EndTimeViewModel.IsVisible = !AllDayViewModel.IsToggled;
            StartTimeViewModel.IsVisible = !AllDayViewModel.IsToggled;

            if (!AllDayViewModel.IsToggled)
            {
                // For a span of a day or more, the rows reset to 09:00 and 10:00, keeping the
                // minutes and seconds of StartTime and EndTime; a shorter span restores the stored
                // times.
                var isEndDateGreatherThenStartDate = (EndTime - StartTime).TotalDays >= 1;

                StartTimeViewModel.DateTime = isEndDateGreatherThenStartDate
                    ? new DateTime(StartTime.Year, StartTime.Month, StartTime.Day, DEFAULT_START_HOURS, StartTime.Minute, StartTime.Second)
                    : StartTime;

                EndTimeViewModel.DateTime = isEndDateGreatherThenStartDate
                    ? new DateTime(EndTime.Year, EndTime.Month, EndTime.Day, DEFAULT_END_HOURS, EndTime.Minute, EndTime.Second)
                    : EndTime;

                ValidateTimeRange();
            }
            else
            {
                // With all-day on, no time range applies, so the end error is cleared and Save is
                // enabled.
                EndTimeViewModel.Error = string.Empty;
                IsSaveEnabled = true;
            }
        }

        private void UselectAction(RowDateTimeViewModel currentViewModel)
        {
            // Keeps at most one row selected: selecting a row deselects the other. The other row's
            // own callback then does nothing, since it is no longer selected.
            if (currentViewModel.IsSelected)
            {
                if (currentViewModel == StartTimeViewModel)
                {
                    EndTimeViewModel.IsSelected = false;
                }
                else
                {
                    StartTimeViewModel.IsSelected = false;
                }
            }
        }
    }
}

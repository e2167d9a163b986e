/*
 * Collects one default-availability entry for a single weekday: an all-day switch, start and end
 * time pickers on 15-minute steps, and an availability type chosen on a separate page. Choosing a
 * type pushes the types page; its static SelectedAvailability is copied into the row and cleared
 * in OnAppearing. Each time change runs CheckTime, which may move the end time and then
 * revalidates, toggling IsDoneEnabled. Done stores the entry in the static Result and pops. Back
 * and state restoration set Result to null instead, so null after the pop means nothing was added.
 */
using System;
using System.Windows.Input;
using Common;
using Common.Analytics;
using Common.UI.CustomControls;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Availability;
using NordaTia.ViewModels.MyProfile;
using NordaTia.ViewModels.MyTime.AddAvalability;
using NordaTia.ViewModels.MyTime.TimeOffRequest;

namespace NordaTia.ViewModels.MyTime.AddAvailability
{
    [AnalyticsPage("AddAvailability")]
    public class AddAvailabilityViewModel : BaseAvailabilityViewModel
    {
        /// <summary>
        /// The pickers and the default 09:00–10:00 range share these values; the default range is
        /// applied only when the all-day switch is turned off.
        /// </summary>
        private const int MINUTE_INTERVAL = 15;
        private const int DEFAULT_START_HOURS = 9;
        private const int DEFAULT_END_HOURS = 10;

        private bool _isDoneEnabled = true;
        private int _selectedTimeIndex;
        private string _dayOfWeekString;
        private DayOfWeek _dayOfWeek;
        private ICommand _doneCommand;

        /// <summary>
        /// Static, so the entry is still readable after this page pops; each Done overwrites it and
        /// each cancel clears it.
        /// </summary>
        public static DefaultAvailabilityModel Result { get; set; }

        public ICommand DoneCommand => _doneCommand ?? (_doneCommand = new ThreadSafeCommand(async () => await Done().ConfigureAwait(false), 300));

        /// <summary>
        /// All-day starts on, matching the hidden time rows; AdjustTimeFormat keeps row visibility
        /// and times in step with this switch.
        /// </summary>
        public RowSwitchViewModel AllDayViewModel { get; } = new RowSwitchViewModel
        {
            Text = Labels.AllDay,
            IsVisible = true,
            IsToggled = true
        };

        public RowDateTimeViewModel StartTimeViewModel { get; } = new RowDateTimeViewModel
        {
            Text = Labels.Start,
            IsSelected = false,
            MinuteInterval = MINUTE_INTERVAL,
            IsVisible = false,
            DatePickerMode = InlineDatePicker.DatePickerMode.Time
        };

        public RowDateTimeViewModel EndTimeViewModel { get; } = new RowDateTimeViewModel
        {
            Text = Labels.End,
            IsSelected = false,
            MinuteInterval = MINUTE_INTERVAL,
            IsVisible = false,
            DatePickerMode = InlineDatePicker.DatePickerMode.Time
        };

        /// <summary>
        /// Starts as NotAvailable; assigning AvalabilityType on the row also refreshes its colour,
        /// label and border.
        /// </summary>
        public AvailabilityTypeRowViewModel AvalabilityTypeRowViewModel { get; } = new AvailabilityTypeRowViewModel
        {
            IsVisible = true,
            AvalabilityColor = Colors.Calendar.Blue,
            RowTitle = Labels.AvailabilityType,
            AvalabilityType = AvailabilityType.NotAvailable
        };

        public int SelectedTimeIndex
        {
            get => _selectedTimeIndex;
            set => SetProperty(ref _selectedTimeIndex, value);
        }

        public bool IsDoneEnabled
        {
            get => _isDoneEnabled;
            set => SetProperty(ref _isDoneEnabled, value);
        }

        public string DayOfWeekString
        {
            get => _dayOfWeekString;
            set => SetProperty(ref _dayOfWeekString, value);
        }

        /// <summary>
        /// Setting the day refreshes DayOfWeekString with the current culture's day name, which
        /// raises a change notification; DayOfWeek itself raises none.
        /// </summary>
        public DayOfWeek DayOfWeek
        {
            get => _dayOfWeek;
            set
            {
                _dayOfWeek = value;
                DayOfWeekString = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(_dayOfWeek);
            }
        }

        protected override bool IsCancelOnBackButton => true;

        /// <summary>
        /// InitWithDates sets both time rows to today at midnight and applies the all-day state
        /// before the type-row and switch commands are attached.
        /// </summary>
        public AddAvailabilityViewModel()
        {
            PageTitle = Labels.AddAvailability;

            InitWithDates();

            AvalabilityTypeRowViewModel.SelectedCommand = new ThreadSafeCommand(
               async () => await ChangeAvalability().ConfigureAwait(false), 300);

            AllDayViewModel.ChangedCommand = new ThreadSafeCommand(AdjustTimeFormat, 300);
        }

        public void InitWithDates()
        {
            InitStartDateTimeModel();
            InitEndDateTimeModel();

            StartTimeViewModel.UnselectAction = UselectAction;
            EndTimeViewModel.UnselectAction = UselectAction;

            AdjustTimeFormat();
        }

        public override void Back()
        {
            Result = null;
            base.Back();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            if (AvailabilityTypesViewModel.SelectedAvailability != null)
            {
                AvalabilityTypeRowViewModel.AvalabilityType = AvailabilityTypesViewModel.SelectedAvailability.Value;
                AvailabilityTypesViewModel.SelectedAvailability = null;
            }
        }

        /// <summary>
        /// Only a start change can push the end. When the start reaches or passes a non-midnight
        /// end, the end moves to start plus one hour, unless that lands within the first hour after
        /// midnight, in which case the end becomes 00:00. Example: start 22:30 gives an offset of
        /// 23:30, dif 23.5, so the end becomes 23:30. Start 23:15 gives 00:15 the next day, dif
        /// 0.25, so the end becomes its own date at 00:00. Validation runs for both sides.
        /// </summary>
        public void CheckTime(bool isStartDate)
        {
            if (isStartDate)
            {
                if (StartTimeViewModel.DateTime.TimeOfDay >= EndTimeViewModel.DateTime.TimeOfDay)
                {
                    // An end at 00:00 counts as end of day in ValidateTimeRange, so it is left
                    // where it is.
                    if (EndTimeViewModel.DateTime.TimeOfDay.TotalHours != 0)
                    {
                        var endTimeOffset = StartTimeViewModel.DateTime.AddHours(1);
                        // dif is the hours of the shifted time of day counted from midnight; a
                        // value of 1 or less means start plus one hour fell between 00:00 and
                        // 01:00.
                        var dif = Math.Abs((endTimeOffset.TimeOfDay - new TimeSpan(0)).TotalHours);

                        if (dif > 1)
                        {
                            EndTimeViewModel.DateTime = endTimeOffset;
                        }
                        else
                        {
                            EndTimeViewModel.DateTime = EndTimeViewModel.DateTime.Date;
                        }
                    }
                }
            }

            ValidateTimeRange();
        }

        /// <summary>
        /// After the app is restored, the result is discarded,
        /// EditAvailabilityViewModel.NeedPopulateData is set, and the page pops itself without
        /// animation on the main thread.
        /// </summary>
        protected override async void OnStateRestoration(bool isAppResume)
        {
            EditAvailabilityViewModel.NeedPopulateData = true;
            Result = null;
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await Nav.Instance.Pop(false).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Both pickers are limited to today through tomorrow and start at today's midnight; start
        /// changes run CheckTime(true) and end changes run CheckTime(false).
        /// </summary>
        private void InitStartDateTimeModel()
        {
            StartTimeViewModel.MinimumDate = DateTime.Now.Date;
            StartTimeViewModel.MaximumDate = DateTime.Now.Date.AddDays(1);
            StartTimeViewModel.DateTime = DateTime.Now.Date;
            StartTimeViewModel.ChangedCommand = new ThreadSafeCommand(() => CheckTime(true), 300);
        }

        private void InitEndDateTimeModel()
        {
            EndTimeViewModel.MinimumDate = DateTime.Now.Date;
            EndTimeViewModel.MaximumDate = DateTime.Now.Date.AddDays(1);
            EndTimeViewModel.DateTime = DateTime.Now.Date;
            EndTimeViewModel.ChangedCommand = new ThreadSafeCommand(() => CheckTime(false), 300);
        }

        /// <summary>
        /// Turning all-day on hides the pickers and truncates both values to midnight. Turning it
        /// off resets them to 09:00 and 10:00 today, discarding earlier picks, and then shows them.
        /// </summary>
        private void AdjustTimeFormat()
        {
            if (AllDayViewModel.IsToggled)
            {
                EndTimeViewModel.IsVisible = false;
                StartTimeViewModel.IsVisible = false;

                StartTimeViewModel.DateTime = StartTimeViewModel.DateTime.Date;
                EndTimeViewModel.DateTime = EndTimeViewModel.DateTime.Date;
            }
            else
            {
                StartTimeViewModel.DateTime = DateTime.Today.AddHours(DEFAULT_START_HOURS);
                EndTimeViewModel.DateTime = DateTime.Today.AddHours(DEFAULT_END_HOURS);

                EndTimeViewModel.IsVisible = true;
                StartTimeViewModel.IsVisible = true;
            }
        }

        /// <summary>
        /// Only TimeOfDay is stored, so the picker dates are dropped; an all-day entry normally
        /// stores 00:00 for both times.
        /// </summary>
        private async System.Threading.Tasks.Task Done()
        {
            Result = new DefaultAvailabilityModel
            {
                DayOfWeek = DayOfWeek,
                AvailabilityType = AvalabilityTypeRowViewModel.AvalabilityType,
                IsAllDay = AllDayViewModel.IsToggled,
                StartTime = StartTimeViewModel.DateTime.TimeOfDay,
                EndTime = EndTimeViewModel.DateTime.TimeOfDay
            };
            await Nav.Instance.Pop().ConfigureAwait(false);
        }

        private async System.Threading.Tasks.Task ChangeAvalability() =>
            await Nav.Instance.Push(() => new Pages.MyTime.AvailabilityTypesPage(AvalabilityTypeRowViewModel.AvalabilityType)).ConfigureAwait(false);

        /// <summary>
        /// All-day compares full date-times and accepts equal values. Timed entries need the end
        /// strictly after the start, except that an end at 00:00 with a non-midnight start means
        /// end of day. Start 09:00 with end 00:00 gives true XOR true, so no error. Start 10:00
        /// with end 09:00 gives true XOR false, so an error. Start and end both at 00:00 also give
        /// an error. The result sets both the end row's error text and IsDoneEnabled.
        /// </summary>
        private void ValidateTimeRange()
        {
            if (AllDayViewModel.IsToggled)
            {
                var isError = EndTimeViewModel.DateTime < StartTimeViewModel.DateTime;
                EndTimeViewModel.Error = isError
                    ? Labels.TimeOffRequestEndDateError
                    : string.Empty;
                IsDoneEnabled = !isError;
            }
            else
            {
                var endsAtMidnight = EndTimeViewModel.DateTime.TimeOfDay.TotalHours == 0 && StartTimeViewModel.DateTime.TimeOfDay.TotalHours != 0;
                var isError = (EndTimeViewModel.DateTime <= StartTimeViewModel.DateTime) != endsAtMidnight;
                EndTimeViewModel.Error = isError
                    ? Labels.TimeOffRequestEndDateStrictError
                    : string.Empty;
                IsDoneEnabled = !isError;
            }
        }

        /// <summary>
        /// Keeps at most one picker expanded: selecting one deselects the other and sets
        /// SelectedTimeIndex to 1 for start or 2 for end; deselecting sets it to 0.
        /// </summary>
        private void UselectAction(RowDateTimeViewModel currentViewModel)
        {
            if (currentViewModel.IsSelected)
            {
                if (currentViewModel == StartTimeViewModel)
                {
                    EndTimeViewModel.IsSelected = false;
                    
                    SelectedTimeIndex = 1;
                }
                else 
                {
                    StartTimeViewModel.IsSelected = false;
                    SelectedTimeIndex = 2;
                }
            }
            else
            {
                SelectedTimeIndex = 0;
            }
        }
    }
}

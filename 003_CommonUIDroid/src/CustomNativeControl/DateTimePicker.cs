/*
 * Builds a wheel-style date and time selector from several Android NumberPicker wheels in a
 * horizontal row. Depending on DatePickerMode it shows month/day/year wheels, a day-of-year wheel
 * with hour and minute wheels, or hour and minute wheels alone, plus an AM/PM wheel when the
 * device clock is not 24-hour. Each wheel displays a string list built by the Populate methods and
 * reports an index. Its ValueChanged handler turns that index back into a DateTime, clamps it to
 * MinimumDate..MaximumDate and assigns Date, whose setter rebuilds the lists and reselects every
 * wheel. When a wheel stops scrolling or is tapped, ValueChangedHandler is raised with the
 * resulting Date.
 */
using Android.Content;
using Android.Runtime;
using Android.Text.Format;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Lang.Reflect;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;
using static Android.Widget.NumberPicker;
using static Android.Views.View;

namespace Common.UI.Droid.CustomNativeControl
{

    /// <summary>
    /// Acts as its own scroll and touch listener for every wheel it creates, so both
    /// OnScrollStateChange and OnTouch receive events from all child pickers.
    /// </summary>
    public class DateTimePicker : LinearLayout, IOnScrollListener, IJavaObject, IDisposable, IOnTouchListener
    {
        /// <summary>
        /// The single source of truth for the selection; every wheel position is derived from it in
        /// UpdatePickers.
        /// </summary>
        private DateTime _date;
        private DateTime _minimumDate;
        private DateTime _maximumDate;

        private CNumberPicker _monthPicker;
        private CNumberPicker _dayPicker;
        private CNumberPicker _yearPicker;
        private CNumberPicker _dayMonthPicker;
        private CNumberPicker _hourPicker;
        private CNumberPicker _minutePicker;
        private CNumberPicker _periodPicker;
        private DatePickerMode _datePickerMode;
        /// <summary>
        /// Holds the result of DateFormat.Is24HourFormat despite its name: when true the hour wheel
        /// lists 00-23 and no period wheel exists; when false it lists 1-12 with an AM/PM wheel.
        /// </summary>
        private bool _isTwelveTimeFormat = false;

        /// <summary>
        /// Step between minute entries; must be positive, because PopulateMinutes only advances by
        /// this amount.
        /// </summary>
        private int _minutesInterval = 15;
        public int MinutesInterval {
            get => _minutesInterval;

            // Rebuilds the minute labels and moves the minute wheel back to index 0 ("00") without
            // changing Date.
            set {
                if (_minutesInterval != value) {
                    _minutesInterval = value;
                    PopulateMinutes();
                    UpdatePicker(_minutePicker, _minutesList.ToArray(), 0);
                }
            }
        }

        /// <summary>
        /// Culture AM/PM strings, refreshed in OnVisibilityChanged; the period handlers compare
        /// wheel labels against them to decide the half of the day.
        /// </summary>
        private string AMDesignator = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
        private string PMDesignator = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;

        /// <summary>
        /// Drops empty entries, such as the empty 13th slot of the .NET month array, so wheel index
        /// 0..11 lines up with months 1..12 (hence the Month - 1 and +1 conversions).
        /// </summary>
        private string[] _monthArray = CultureInfo.CurrentCulture.DateTimeFormat.MonthGenitiveNames.ToList().Where(t => !string.IsNullOrEmpty(t)).ToArray();

        private List<int> _daysIntList = new List<int>();
        private List<string> _yearList = new List<string>();
        private List<string> _minutesList = new List<string>();
        private List<string> _hoursList = new List<string>();
        private List<string> _dayMonthList = new List<string>();
        private List<string> _periodList = new List<string>();
        /// <summary>
        /// Raised only from OnScrollStateChange, not from the individual ValueChanged handlers, so
        /// listeners see one notification per scroll or tap.
        /// </summary>
        public EventHandler<DateTime> ValueChangedHandler { get; set; }

        public DateTime Date
        {
            get => _date;
            // Every assignment, including the clamped ones made by the wheel handlers, re-runs
            // UpdatePickers and reselects all wheels.
            set
            {
                _date = value;
                UpdatePickers();
            }
        }

        public DateTime MinimumDate
        {
            get
            {
                return _minimumDate;
            }
            // Only stored; the wheels are not refreshed here. The limit is applied when a handler
            // next clamps, and the year list in Date mode starts at this year.
            set
            {
                _minimumDate = value;
            }
        }

        public DateTime MaximumDate
        {
            get
            {
                return _maximumDate;
            }
            // Defaults to DateTime.MinValue like MinimumDate; until it is set later than the
            // chosen value, every handler's clamp replaces the selection with it.
            set
            {
                _maximumDate = value;
            }
        }
        public DateTimePicker(Context context) : base(context)
        {
            Initialize();
        }

        /// <summary>
        /// Makes the row fill the parent width with its wheels centred, then builds wheels for the
        /// current DatePickerMode.
        /// </summary>
        public void Initialize()
        {
            Orientation = Android.Widget.Orientation.Horizontal;
            var param = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.CenterHorizontal
            };
            LayoutParameters = param;

            CreatePickers();
        }

        public DatePickerMode DatePickerMode
        {
            get
            {
                return _datePickerMode;
            }
            // Changing the mode detaches the old wheels' handlers and rebuilds the row from
            // scratch, since each mode uses a different set of wheels.
            set
            {
                _datePickerMode = value;

                RemoveHandlers();
                CreatePickers();
            }
        }

        private void CreatePickers()
        {
            switch (DatePickerMode)
            {
                case DatePickerMode.DateAndTime:
                    CreateDateTimePicker();
                    break;
                case DatePickerMode.Date:
                    CreateDatePicker();
                    break;
                case DatePickerMode.Time:
                    CreateTimePicker();
                    break;
            }
        }

        /// <summary>
        /// Wheels for DateAndTime mode: a day-of-year wheel covering Date.Year, then hour, minute
        /// and, outside 24-hour mode, period. The period wheel is added last, which UpdatePickers
        /// relies on when removing it with RemoveViewAt(ChildCount - 1).
        /// </summary>
        private void CreateDateTimePicker()
        {
            RemoveAllViews();

            SetGravity(GravityFlags.CenterHorizontal);

            _isTwelveTimeFormat = DateFormat.Is24HourFormat(Android.App.Application.Context);

            PopulateDayMonthForYear(Date.Year);
            PopulateHoursArray();
            PopulateMinutes();

            var hourFormat = 12;
            var hour24FormatValue = "00";

            if (_isTwelveTimeFormat)
            {
                // Zero-pads to match the "00".."23" labels, e.g. hour 7 gives "07".
                hour24FormatValue = Date.Hour == 0 ? "00" : Date.Hour < 10 ? $"0{Date.Hour}" : $"{Date.Hour}";
            }
            else
            {
                // Converts a 24-hour value to a 1-12 label, e.g. 15 gives 3 and 12 stays 12.
                hourFormat = Date.Hour == 12 ? 12 : Date.Hour > 12 ? Date.Hour - 12 == 0 ? 12 : Date.Hour - 12 : Date.Hour;
            }

            // The day wheel is positioned by matching the culture-formatted "ddd MMM d" string of
            // Date against the labels built for the same year.
            _dayMonthPicker = CreateValuePicker(_dayMonthList.ToArray(), _dayMonthList.ToList().IndexOf(Date.ToString("ddd MMM d")));
            _hourPicker = CreateValuePicker(_hoursList.ToArray(), _isTwelveTimeFormat ? _hoursList.IndexOf(hour24FormatValue) : _hoursList.IndexOf(hourFormat.ToString()));
            // The minute wheel always starts at "00" here; UpdatePickers later selects Date.Minute
            // when it is on the interval grid.
            _minutePicker = CreateValuePicker(_minutesList.ToArray(), 0);

            _dayMonthPicker.ValueChanged += DayMonthPicker_ValueChanged;
            _hourPicker.ValueChanged += HourPicker_ValueChanged;
            _minutePicker.ValueChanged += MinutePicker_ValueChanged;

            AddView(_dayMonthPicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });
            AddView(_hourPicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });
            AddView(_minutePicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });

            if (!_isTwelveTimeFormat)
            {
                PopulateDesignators();
                // No wrap on the two-entry period wheel so scrolling past PM does not cycle back
                // to AM.
                _periodPicker = CreateValuePicker(_periodList.ToArray(), Date.Hour >= 12 ? _periodList.IndexOf(PMDesignator) : _periodList.IndexOf(AMDesignator));
                _periodPicker.WrapSelectorWheel = false;
                _periodPicker.ValueChanged += PeriodPicker_ValueChanged;
                AddView(_periodPicker);
            }
        }

        /// <summary>
        /// Wheels for Date mode: month names, day numbers for Date's month, and year strings
        /// starting at MinimumDate.Year. The year wheel does not wrap, so scrolling stops at the
        /// ends of the list.
        /// </summary>
        private void CreateDatePicker()
        {
            RemoveAllViews();
            SetGravity(GravityFlags.CenterHorizontal);

            PopulateDaysArray(Date.Year, Date.Month);
            PopulateYearArray();

            _monthPicker = CreateValuePicker(_monthArray, Date.Month - 1);
            _dayPicker = CreateValuePicker(_daysIntList.Select(t => t.ToString()).ToArray(), _daysIntList.IndexOf(Date.Day));
            _yearPicker = CreateValuePicker(_yearList.ToArray(), _yearList.IndexOf(Date.Year.ToString()));
            _yearPicker.WrapSelectorWheel = false;

            _monthPicker.ValueChanged += MonthPicker_ValueChanged;
            _dayPicker.ValueChanged += DayPicker_ValueChanged;
            _yearPicker.ValueChanged += YearPicker_ValueChanged;

            AddView(_monthPicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });
            AddView(_dayPicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });
            AddView(_yearPicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });
        }

        /// <summary>
        /// Same hour, minute and period setup as CreateDateTimePicker without the day wheel;
        /// handlers are attached after the wheels are added.
        /// </summary>
        private void CreateTimePicker()
        {
            RemoveAllViews();
            SetGravity(GravityFlags.CenterHorizontal);
            _isTwelveTimeFormat = DateFormat.Is24HourFormat(Android.App.Application.Context);

            PopulateHoursArray();
            PopulateMinutes();

            var hourFormat = 12;
            var hour24FormatValue = "00";

            if (_isTwelveTimeFormat)
            {
                hour24FormatValue = Date.Hour == 0 ? "00" : Date.Hour < 10 ? $"0{Date.Hour}" : $"{Date.Hour}";
            }
            else
            {
                hourFormat = Date.Hour == 12 ? 12 : Date.Hour > 12 ? Date.Hour - 12 == 0 ? 12 : Date.Hour - 12 : Date.Hour;
            }

            _hourPicker = CreateValuePicker(_hoursList.ToArray(), _isTwelveTimeFormat ? _hoursList.IndexOf(hour24FormatValue) : _hoursList.IndexOf(hourFormat.ToString()));
            _minutePicker = CreateValuePicker(_minutesList.ToArray(), 0);

            AddView(_hourPicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });
            AddView(_minutePicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });

            _hourPicker.ValueChanged += HourPicker_ValueChanged;
            _minutePicker.ValueChanged += MinutePicker_ValueChanged;
            if (!_isTwelveTimeFormat)
            {
                PopulateDesignators();
                _periodPicker = CreateValuePicker(_periodList.ToArray(), Date.Hour >= 12 ? _periodList.IndexOf(PMDesignator) : _periodList.IndexOf(AMDesignator));
                _periodPicker.WrapSelectorWheel = false;
                _periodPicker.ValueChanged += PeriodPicker_ValueChanged;

                AddView(_periodPicker, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });
            }
        }

        /// <summary>
        /// The wheel holds one entry per day of a single year, so index = DayOfYear - 1. Wrapping
        /// past either end moves to the neighbouring year and relabels the wheel for it.
        /// </summary>
        private void DayMonthPicker_ValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.OldVal == e.NewVal)
                return;

            var date = Date.Year;
            var newIndex = e.NewVal;

            // Wrap from the last day to the first: relabel for the next year and keep index 0,
            // i.e. January 1.
            if (e.OldVal == _dayMonthPicker.MaxValue && e.NewVal == _dayMonthPicker.MinValue)
            {
                date += 1;
                PopulateDayMonthForYear(date);
                UpdatePicker(_dayMonthPicker, _dayMonthList.ToArray(), e.NewVal);
            }

            // Wrap from the first day to the last: relabel for the previous year and select its
            // final entry (index 364 or 365 in a leap year), i.e. December 31.
            if (e.OldVal == _dayMonthPicker.MinValue && e.NewVal == _dayMonthPicker.MaxValue)
            {
                date -= 1;
                PopulateDayMonthForYear(date);
                newIndex = _dayMonthList.Count - 1;
                UpdatePicker(_dayMonthPicker, _dayMonthList.ToArray(), newIndex);
            }

            // Rebuilds the date from January 1 plus the index, keeping the current hour and
            // minute; e.g. index 59 in 2024 gives February 29, in 2023 March 1.
            var newDate = new DateTime(date, 1, 1);
            newDate = newDate.AddDays(newIndex);
            newDate = newDate.AddHours(Date.Hour);

            var finalDate = newDate.AddMinutes(Date.Minute);
            // Every handler ends by clamping to MinimumDate and MaximumDate. Setting Date rebuilds
            // and reselects all wheels, so a clamped value also snaps the wheels back to the limit.
            Date = finalDate < MinimumDate ? MinimumDate : finalDate > MaximumDate ? MaximumDate : finalDate;
        }


        private void MonthPicker_ValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.OldVal == e.NewVal)
                return;

            // The old day index is kept and limited to the new month's last index, e.g. day index
            // 30 (the 31st) moving to a 28-day February becomes 27 (the 28th).
            var day = _dayPicker.Value;
            PopulateDaysArray(Date.Year, e.NewVal + 1);
            UpdatePicker(_dayPicker, _daysIntList.Select(t => t.ToString()).ToArray(), day < _daysIntList.Count() - 1 ? day : _daysIntList.Count() - 1);

            // The year comes from the year wheel's label rather than from Date; a label that fails
            // to parse leaves year 0.
            int.TryParse(_yearList[_yearPicker.Value], out int year);

            // e.NewVal + 1 converts the zero-based month index to a month number.
            var date = new DateTime(year, e.NewVal + 1, _daysIntList[_dayPicker.Value]);
            Date = date < MinimumDate ? MinimumDate : date > MaximumDate ? MaximumDate : date;
        }

        private void DayPicker_ValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.OldVal == e.NewVal)
                return;

            // Combines the year label, month index + 1 and the chosen day label into the new date.
            int.TryParse(_yearList[_yearPicker.Value], out int year);

            var date = new DateTime(year, _monthPicker.Value + 1, _daysIntList[e.NewVal]);
            Date = date < MinimumDate ? MinimumDate : date > MaximumDate ? MaximumDate : date;
        }

        private void YearPicker_ValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.OldVal == e.NewVal)
                return;

            // When the selection gets within 10 entries of the end, 99 more years are appended
            // after the last one; e.g. a 2000-2100 list with index 91 selected grows to end at
            // 2199.
            if (_yearPicker.MaxValue - e.NewVal < 10)
            {
                int.TryParse(_yearList.Last(), out int year);

                for (int i = 1; i < 100; i++)
                {
                    year += 1;
                    _yearList.Add(year.ToString());
                }

                UpdatePicker(_yearPicker, _yearList.ToArray(), e.NewVal);
            }
            // Day labels are rebuilt for the new year and Date's month so February gets 28 or 29
            // entries, with the day index limited as in MonthPicker_ValueChanged.
            int.TryParse(_yearList[e.NewVal], out int temp);
            var day = _dayPicker.Value;
            PopulateDaysArray(temp, Date.Month);
            UpdatePicker(_dayPicker, _daysIntList.Select(t => t.ToString()).ToArray(), day < _daysIntList.Count() - 1 ? day : _daysIntList.Count() - 1);

            var date = new DateTime(temp, _monthPicker.Value + 1, _daysIntList[_dayPicker.Value]);
            Date = date < MinimumDate ? MinimumDate : date > MaximumDate ? MaximumDate : date;
        }

        private void HourPicker_ValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.OldVal == e.NewVal)
                return;

            System.Console.WriteLine($"============== PERIOD PICKER EQUAL 12  ===========================");

            // In 24-hour mode each label is the hour itself, so it is parsed and used directly.
            if (_isTwelveTimeFormat)
            {
                int.TryParse(_hoursList[e.NewVal], out int H);
                var date = new DateTime(Date.Year, Date.Month, Date.Day, H, Date.Minute, Date.Second);
                Date = date < MinimumDate ? MinimumDate : date > MaximumDate ? MaximumDate : date;
                return;
            }

            // In 12-hour mode the period wheel is flipped in code when the hour wheel moves
            // between 11 and 12 and when it lands on 12, before the period is read below.
            if (e.OldVal == _hoursList.IndexOf("11") && e.NewVal == _hoursList.IndexOf("12"))
            {
                _periodPicker.Value = _periodPicker.Value == 0 ? 1 : 0;
            }
            else if (e.OldVal == _hoursList.IndexOf("12") && e.NewVal == _hoursList.IndexOf("11"))
            {
                _periodPicker.Value = _periodPicker.Value == 0 ? 1 : 0;
            }

            if (e.NewVal == _hoursList.IndexOf("12"))
            {
                _periodPicker.Value = _periodPicker.Value == 0 ? 1 : 0;
            }

            //_period(AM or PM), AM=0, PM=1
            //H(hour), 0....23
            int.TryParse(_hoursList[e.NewVal], out int h);

            // Converts the 1-12 label and the period to a 0-23 hour; e.g. "3" with PM gives 15,
            // "9" with AM gives 9, and 12 + h reaching 24 is mapped to 0.
            var hour = _periodList[_periodPicker.Value].Equals(PMDesignator)
                     ? (12 + h) == 24 ? 0 : (12 + h)
                     : h;

            var someDate = new DateTime(Date.Year, Date.Month, Date.Day, hour, Date.Minute, Date.Second);

            Date = someDate < MinimumDate ? MinimumDate : someDate > MaximumDate ? MaximumDate : someDate;
        }

        private void MinutePicker_ValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.OldVal == e.NewVal)
                return;

            // Only the minute changes; the label is parsed as the minute value, so "00" gives 0.
            int.TryParse(_minutesList[e.NewVal], out int M);
            var date = new DateTime(Date.Year, Date.Month, Date.Day, Date.Hour, M, Date.Second);
            Date = date < MinimumDate ? MinimumDate : date > MaximumDate ? MaximumDate : date;
        }

        private void PeriodPicker_ValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.OldVal == e.NewVal)
                return;

            int hour = 0;

            // Switching to AM subtracts 12 from an afternoon hour (15 becomes 3); switching to PM
            // adds 12 to a morning hour (9 becomes 21). An hour already in the chosen half is
            // kept.
            if (_periodList[e.NewVal].Equals(AMDesignator))
            {
                hour = Date.Hour >= 12 ? Date.Hour - 12 : Date.Hour;
            }
            else
            {
                hour = Date.Hour >= 12 ? Date.Hour : (Date.Hour + 12) == 24 ? 0 : Date.Hour + 12;
            }
            var date = new DateTime(Date.Year, Date.Month, Date.Day, hour, Date.Minute, Date.Second);
            Date = date < MinimumDate ? MinimumDate : date > MaximumDate ? MaximumDate : date;
        }

        /// <summary>
        /// Re-derives every wheel's labels and selected index from Date after each assignment. It
        /// also adds or removes the period wheel when the 24-hour setting no longer matches what is
        /// shown, and does nothing for wheels the current mode did not create.
        /// </summary>
        private void UpdatePickers()
        {
            var hourFormat = 12;
            var hour24FormatValue = "00";

            switch (DatePickerMode)
            {
                case DatePickerMode.DateAndTime:
                    PopulateDayMonthForYear(Date.Year);
                    PopulateHoursArray();
                    PopulateMinutes();

                    if (_isTwelveTimeFormat)
                    {
                        if (_periodPicker != null)
                        {
                            _periodPicker.ValueChanged -= PeriodPicker_ValueChanged;
                            // The period wheel is always the last child added, so removing the
                            // last view removes it.
                            RemoveViewAt(ChildCount - 1);
                            _periodPicker = null;
                        }
                        hour24FormatValue = Date.Hour == 0 ? "00" : Date.Hour < 10 ? $"0{Date.Hour}" : $"{Date.Hour}";
                    }
                    else
                    {

                        if (_periodPicker == null)
                        {
                            PopulateDesignators();
                            _periodPicker = CreateValuePicker(_periodList.ToArray(), Date.Hour >= 12 ? _periodList.IndexOf(PMDesignator) : _periodList.IndexOf(AMDesignator));
                            _periodPicker.WrapSelectorWheel = false;
                            _periodPicker.ValueChanged += PeriodPicker_ValueChanged;

                            AddView(_periodPicker);
                        }
                        else
                        {
                            UpdatePicker(_periodPicker, _periodList.ToArray(), Date.Hour >= 12 ? _periodList.IndexOf(PMDesignator) : _periodList.IndexOf(AMDesignator));
                        }

                        hourFormat = Date.Hour == 12 ? 12 : Date.Hour > 12 ? Date.Hour - 12 == 0 ? 12 : Date.Hour - 12 : Date.Hour;
                    }

                    // The day-of-year list starts at January 1 of Date.Year, so DayOfYear - 1 is
                    // the matching index.
                    UpdatePicker(_dayMonthPicker, _dayMonthList.ToArray(), Date.DayOfYear - 1);
                    UpdatePicker(_hourPicker, _hoursList.ToArray(), _isTwelveTimeFormat ? _hoursList.IndexOf(hour24FormatValue) : _hoursList.IndexOf(hourFormat.ToString()));
                    // A minute off the interval grid, e.g. 5 with a 15-minute step, is not found
                    // and the wheel falls back to index 0; minute 30 selects index 2.
                    UpdatePicker(_minutePicker, _minutesList.ToArray(), _minutesList.IndexOf(Date.Minute.ToString()) == -1 ? 0 : _minutesList.IndexOf(Date.Minute.ToString()));
                    break;
                case DatePickerMode.Date:
                    // The year list is rebuilt from MinimumDate.Year, so a Date year outside those
                    // 101 years is not found by IndexOf.
                    PopulateYearArray();
                    PopulateDaysArray(Date.Year, Date.Month);

                    UpdatePicker(_monthPicker, _monthArray, Date.Month - 1);
                    UpdatePicker(_dayPicker, _daysIntList.Select(t => t.ToString()).ToArray(), _daysIntList.IndexOf(Date.Day));
                    UpdatePicker(_yearPicker, _yearList.Select(t => $"{t}").ToArray(), _yearList.IndexOf(Date.Year.ToString()));
                    break;
                case DatePickerMode.Time:
                    PopulateHoursArray();
                    PopulateMinutes();

                    // UpdatePicker ignores a null wheel, so this is a no-op when no period wheel
                    // exists yet.
                    UpdatePicker(_periodPicker, _periodList.ToArray(), Date.Hour >= 12 ? _periodList.IndexOf(PMDesignator) : _periodList.IndexOf(AMDesignator));

                    hourFormat = 12;

                    if (_isTwelveTimeFormat)
                    {
                        if (_periodPicker != null)
                        {
                            _periodPicker.ValueChanged -= PeriodPicker_ValueChanged;
                            RemoveViewAt(ChildCount - 1);
                            _periodPicker = null;
                        }
                        hour24FormatValue = Date.Hour == 0 ? "00" : Date.Hour < 10 ? $"0{Date.Hour}" : $"{Date.Hour}";
                    }
                    else
                    {

                        if (_periodPicker == null)
                        {
                            PopulateDesignators();
                            _periodPicker = CreateValuePicker(_periodList.ToArray(), Date.Hour >= 12 ? _periodList.IndexOf(PMDesignator) : _periodList.IndexOf(AMDesignator));
                            _periodPicker.WrapSelectorWheel = false;
                            _periodPicker.ValueChanged += PeriodPicker_ValueChanged;

                            AddView(_periodPicker);
                        }
                        else
                        {
                            UpdatePicker(_periodPicker, _periodList.ToArray(), Date.Hour >= 12 ? _periodList.IndexOf(PMDesignator) : _periodList.IndexOf(AMDesignator));
                        }

                        hourFormat = Date.Hour == 12 ? 12 : Date.Hour > 12 ? (Date.Hour - 12) == 0 ? 12 : (Date.Hour - 12) : Date.Hour;
                    }

                    UpdatePicker(_hourPicker, _hoursList.ToArray(), _isTwelveTimeFormat ? _hoursList.IndexOf(hour24FormatValue) : _hoursList.IndexOf(hourFormat.ToString()));
                    UpdatePicker(_minutePicker, _minutesList.ToArray(), _minutesList.IndexOf(Date.Minute.ToString()) == -1 ? 0 : _minutesList.IndexOf(Date.Minute.ToString()));
                    break;
            }

        }

        /// <summary>
        /// On Idle it waits 150 ms on the captured context, then reports Date as it stands after
        /// the delay, so value changes applied during the delay are included.
        /// </summary>
        public async void OnScrollStateChange(NumberPicker view, [GeneratedEnum] NumberPickerScrollState scrollState)
        {
            if (scrollState == NumberPickerScrollState.Idle)
            {
                await Task.Delay(150).ConfigureAwait(true);
                ValueChangedHandler?.Invoke(this, Date);
            }
        }

        /// <summary>
        /// Handles only touch-down: a tap at or above Height / valuesCount (integer division) steps
        /// the wheel with false, a tap below it with true. E.g. a 300-pixel wheel with 3 labels
        /// splits at 100, so y = 50 passes false and y = 200 passes true.
        /// </summary>
        public bool OnTouch(View view, MotionEvent motionEvent)
        {
            if (motionEvent != null && motionEvent.Action == MotionEventActions.Down)
            {
                if (view is CNumberPicker picker)
                {
                    var valuesCount = picker.GetDisplayedValues().Length > 2 ? 3 : 2;
                    bool increment = motionEvent.GetY() <= picker.Height / valuesCount;
                    bool decrement = motionEvent.GetY() >= picker.Height / valuesCount;
                    if (decrement || increment)
                    {
                        ChangeValueByOne(picker, decrement);

                        // Calls the scroll callback directly so a tap raises ValueChangedHandler
                        // just as the end of a scroll does.
                        OnScrollStateChange(picker, NumberPickerScrollState.Idle);
                    }
                }
            }
            // Returning false leaves the event unconsumed so the NumberPicker still processes the
            // touch itself.
            return false;
        }

        protected override void OnVisibilityChanged(View changedView, [GeneratedEnum] ViewStates visibility)
        {
            base.OnVisibilityChanged(changedView, visibility);

            // Checks this view's own Visibility, not the changed view's; the 24-hour setting and
            // AM/PM strings are re-read only when the setting has changed since they were last
            // read.
            if (Visibility == ViewStates.Visible)
            {
                if (_isTwelveTimeFormat != DateFormat.Is24HourFormat(Android.App.Application.Context))
                {
                    _isTwelveTimeFormat = DateFormat.Is24HourFormat(Android.App.Application.Context);

                    AMDesignator = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
                    PMDesignator = CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;

                    UpdatePickers();
                }
            }
        }

        /// <summary>
        /// Detaches the wheel handlers after the base dispose so no handler still refers to this
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            RemoveHandlers();
        }

        #region Private methods

        /// <summary>
        /// Fills 1..DaysInMonth, e.g. 29 entries for February 2024; DateTime.DaysInMonth throws for
        /// a year or month out of range.
        /// </summary>
        private void PopulateDaysArray(int year, int month)
        {
            int days = DateTime.DaysInMonth(year, month);
            _daysIntList.Clear();
            for (int i = 0; i < days; i++)
            {
                _daysIntList.Add(i + 1);
            }
        }

        /// <summary>
        /// Always 101 year labels: MinimumDate.Year through MinimumDate.Year + 100.
        /// </summary>
        private void PopulateYearArray()
        {
            _yearList.Clear();
            int startYear = MinimumDate.Year;
            for (int i = 0; i <= 100; i++)
            {
                _yearList.Add($"{startYear + i}");
            }
        }

        /// <summary>
        /// One "ddd MMM d" label per day of the year, 365 or 366 entries, formatted with the
        /// current culture, the same format used to locate Date in CreateDateTimePicker.
        /// </summary>
        private void PopulateDayMonthForYear(int year)
        {
            _dayMonthList.Clear();

            for (DateTime day = new DateTime(year, 1, 1); day < new DateTime(year + 1, 1, 1); day += TimeSpan.FromDays(1))
            {
                _dayMonthList.Add($"{day.ToString("ddd MMM d")}");
            }
        }

        private void PopulateHoursArray()
        {
            _hoursList.Clear();

            // 24 zero-padded labels "00".."23" in 24-hour mode; otherwise twelve labels "1".."12",
            // so index i means hour i + 1.
            if (_isTwelveTimeFormat)
            {
                for (int i = 0; i < 24; i++)
                {
                    _hoursList.Add(i < 10 ? $"0{i}" : $"{i}");
                }
            }
            else
            {
                for (int i = 0; i < 12; i++)
                {
                    _hoursList.Add($"{i + 1}");
                }
            }
        }

        /// <summary>
        /// "00" followed by each multiple of the interval below 60; e.g. 15 gives 00, 15, 30, 45
        /// and 20 gives 00, 20, 40.
        /// </summary>
        private void PopulateMinutes()
        {
            _minutesList.Clear();
            _minutesList.Add("00");
            for (int i = 0; i + MinutesInterval < 60; i += MinutesInterval)
            {
                _minutesList.Add($"{i + MinutesInterval}");
            }
        }

        /// <summary>
        /// Index 0 is AM and index 1 is PM, which the period toggles in HourPicker_ValueChanged
        /// depend on.
        /// </summary>
        private void PopulateDesignators()
        {
            _periodList.Clear();
            _periodList.Add(AMDesignator);
            _periodList.Add(PMDesignator);
        }

        /// <summary>
        /// Clears the labels before changing the range so the range is never wider than the label
        /// array in use, sets the range to match the new labels, then selects the index. A null
        /// wheel is ignored.
        /// </summary>
        private void UpdatePicker(CNumberPicker picker, string[] values, int selectedValueIndex)
        {
            if (picker == null)
                return;

            picker.SetDisplayedValues(null);
            picker.TextSize = 23;
            picker.MinValue = 0;
            picker.MaxValue = values.Length - 1;
            picker.SetDisplayedValues(values);
            picker.Value = selectedValueIndex;
        }

        /// <summary>
        /// Each wheel ranges over label indexes 0..n-1. Blocking descendant focus keeps the inner
        /// edit field from taking focus, and wrap is on by default; the year and period wheels turn
        /// it off.
        /// </summary>
        private CNumberPicker CreateValuePicker(string[] values, int selectedValueIndex)
        {
            var picker = new CNumberPicker(Context)
            {
                MinValue = 0,
                MaxValue = values.Length - 1, 
                DescendantFocusability = DescendantFocusability.BlockDescendants,
                WrapSelectorWheel = true
            };
            picker.SetDisplayedValues(values);
            picker.Value = selectedValueIndex;
            picker.SetOnTouchListener(this);
            ChangeValueByOne(picker, true);
            picker.SetOnScrollListener(this);
            return picker;
        }

        /// <summary>
        /// Calls NumberPicker's non-public changeValueByOne(boolean) through Java reflection,
        /// making it accessible first. Any failure, such as the method not being found, is only
        /// written to the console and the wheel stays as it was.
        /// </summary>
        private void ChangeValueByOne(CNumberPicker picker, bool increment)
        {
            try
            {
                Method method;
                if (increment)
                {
                    method = Java.Lang.Class.FromType(typeof(NumberPicker)).GetDeclaredMethod("changeValueByOne", Java.Lang.Boolean.Type);
                }
                else
                {
                    method = Java.Lang.Class.FromType(typeof(NumberPicker)).GetDeclaredMethod("changeValueByOne", Java.Lang.Boolean.Type);
                }

                method.Accessible = true;
                method.Invoke(picker, increment);
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Detaches every ValueChanged handler from whichever wheels exist; a wheel that was never
        /// created is skipped, so it can run in any mode.
        /// </summary>
        private void RemoveHandlers()
        {
            if (_dayPicker != null)
            {
                _dayPicker.ValueChanged -= DayPicker_ValueChanged;
            }
            if (_monthPicker != null)
            {
                _monthPicker.ValueChanged -= MonthPicker_ValueChanged;
            }
            if (_yearPicker != null)
            {
                _yearPicker.ValueChanged -= YearPicker_ValueChanged;
            }
            if (_periodPicker != null)
            {
                _periodPicker.ValueChanged -= PeriodPicker_ValueChanged;
            }
            if (_hourPicker != null)
            {
                _hourPicker.ValueChanged -= HourPicker_ValueChanged;
            }
            if (_minutePicker != null)
            {
                _minutePicker.ValueChanged -= MinutePicker_ValueChanged;
            }
            if (_dayMonthPicker != null)
            {
                _dayMonthPicker.ValueChanged -= DayMonthPicker_ValueChanged;
            }
        }

        #endregion
    }
}

/*
 * Draws one calendar day as a circular frame holding the day number, or the weekday initial for
 * week-header cells, with a row of small coloured dots under it taken from the day view model's
 * part-day colours. Initialize must run before BuildLayout, because BuildLayout fills the layout
 * and attaches the tap recognizer that Initialize creates. BuildLayout fills the circle from
 * AllDayColor and the blackout border, and picks the label style from date and availability. A tap
 * runs the view model's DayTapCommand and fades the circle back in. The month view later calls
 * SetSelected to move the underline and, on demand, refresh every colour.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.UI.Views;
using Core.Extensions;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.Calendar;
using NordaTia.Views.MyTime.Calendar.Month;
using Xamarin.Forms;

namespace NordaTia.Views.Calendar
{
    public class CalendarDayCell : BaseView
    {
        /// <summary>
        /// Created in Initialize and attached in BuildLayout to non-header cells only, so
        /// week-header cells are never tappable.
        /// </summary>
        private TapGestureRecognizer _tapGestureRecognizer;
        /// <summary>
        /// Diameter of one part-day dot; GetIndicator uses half of it as the corner radius to make
        /// the dot round.
        /// </summary>
        private readonly float IndicatorHeight = DeviceExtensions.DeviceValue(6);
        /// <summary>
        /// Side of the square day frame; half of it becomes the corner radius, so the frame is
        /// drawn as a circle.
        /// </summary>
        private readonly float CircleHeight = DeviceExtensions.DeviceValue(30);
        private StackLayout _layout;
        private StackLayout _indicatorsLayout;

        private BlackUnderscoreLabel _dayLabel;
        private Frame _dayFrame;
        private ICommand _dayTapCommand;

        public CalendarDayViewModel CalendarDayViewModel { get; private set; }

        /// <summary>
        /// Created lazily on first read and cached, so Initialize and any later reader get the same
        /// command instance.
        /// </summary>
        public ICommand DayTapCommand
        {
            get => _dayTapCommand ?? (_dayTapCommand = new ThreadSafeCommand(async () =>
                     {
                         await OnDayTap().ConfigureAwait(false);
                     }, 300, false));
        }


        public CalendarDayCell(CalendarDayViewModel calendarDayViewModel)
        {
            CalendarDayViewModel = calendarDayViewModel;
        }

        public override void Initialize()
        {
            base.Initialize();

            _layout = new StackLayout();

            _tapGestureRecognizer = new TapGestureRecognizer();
            _tapGestureRecognizer.Command = DayTapCommand;
        }


        public override void BuildLayout()
        {
            base.BuildLayout();

            // An invisible day leaves Content unset, and _dayLabel stays null, so SetSelected
            // ignores this cell.
            if (!CalendarDayViewModel.IsVisible)
            {
                return;
            }

            var text = string.Empty;
            // Header cells show the first character of the long-date ("D") string, which is the
            // weekday initial in cultures whose long date starts with the weekday name, e.g. "M"
            // for a Monday in en-US.
            if (CalendarDayViewModel.IsWeekHeader)
            {
                text = CalendarDayViewModel.Date.ToString("D").Substring(0, 1);
            }
            else
            {
                text = CalendarDayViewModel.Date.Day.ToString();
            }

            InitializeDayFrame(CircleHeight, text, CalendarDayViewModel.IsWeekHeader);

            _layout.VerticalOptions = LayoutOptions.Center;
            _layout.HorizontalOptions = LayoutOptions.Center;
            // Matching the frame width keeps the centred dot row under the circle.
            _layout.WidthRequest = _dayFrame.WidthRequest;
            _layout.Spacing = 2;
            _layout.Padding = new Thickness(0, 2d, 0, 2d);

            _indicatorsLayout = new StackLayout();
            _indicatorsLayout.Orientation = StackOrientation.Horizontal;
            _indicatorsLayout.HorizontalOptions = LayoutOptions.Center;
            _indicatorsLayout.VerticalOptions = LayoutOptions.Start;
            _indicatorsLayout.Spacing = 2;
            _indicatorsLayout.InputTransparent = true;
            _indicatorsLayout.HeightRequest = IndicatorHeight;

            // Runs before the header check, so header cells build dots they never show.
            SetIndicatorColors();

            _layout.Children.Add(_dayFrame);

            if (!CalendarDayViewModel.IsWeekHeader)
            {
                _layout.Children.Add(_indicatorsLayout);
                GestureRecognizers.Add(_tapGestureRecognizer);
            }

            Content = _layout;
        }

        public void SetSelected(bool isSelected, bool forceUpdateColors)
        {
            // No-op for week headers and for cells that BuildLayout never filled.
            if (_dayLabel != null && !CalendarDayViewModel.IsWeekHeader)
            {
                // Refreshes the view model colours first, then reapplies them to the circle and
                // rebuilds the dots.
                if (forceUpdateColors)
                {
                    CalendarDayViewModel.FillColors();
                    SetAllDayColor();
                    SetIndicatorColors();
                }

                // Empty days never get the underline, even when selected, and a false value also
                // removes today's underline that InitializeDayFrame set.
                _dayLabel.IsUnderlined = isSelected && !CalendarDayViewModel.IsEmpty;
            }
        }

        private async Task OnDayTap()
        {
            // The cell passes itself as the command parameter, then the circle is hidden and faded
            // back to full opacity over 300 ms as tap feedback.
            CalendarDayViewModel.DayTapCommand.Execute(this);
            _dayFrame.Opacity = 0;
            await _dayFrame.FadeTo(1, 300, Easing.SinIn).ConfigureAwait(false);
        }

        private void InitializeDayFrame(double size, string text, bool isWeekHeader = false)
        {
            _dayFrame = new Frame();
            _dayLabel = new BlackUnderscoreLabel();
            // Today is underlined from the start, apart from in the header row.
            if (CalendarDayViewModel.Date.IsToday() && !isWeekHeader)
            {
                _dayLabel.IsUnderlined = true;
            }

            _dayLabel.Text = text;
            SetLabelStyle();

            // Both the label and the frame must exist before SetAllDayColor runs, because it
            // writes to _dayFrame.
            SetAllDayColor();

            _dayFrame.Padding = new Thickness(0, 0, 0, 0);
            _dayFrame.CornerRadius = (float)size / 2;
            _dayFrame.Content = _dayLabel;
            _dayFrame.WidthRequest = size;
            _dayFrame.HeightRequest = size;
            _dayFrame.HasShadow = false;
            _dayFrame.VerticalOptions = LayoutOptions.Start;
            _dayFrame.HorizontalOptions = LayoutOptions.Center;
            // Input-transparent so taps on the circle reach the gesture recognizer on the cell
            // itself.
            _dayFrame.InputTransparent = true;
        }

        private void SetAllDayColor()
        {
            // Header cells stay transparent; day cells take the blackout border and the view
            // model's all-day colour as their fill.
            _dayFrame.BorderColor = CalendarDayViewModel.IsWeekHeader ? Color.Transparent : GetDayBorderColor();
            _dayFrame.BackgroundColor = CalendarDayViewModel.IsWeekHeader ? Color.Transparent : CalendarDayViewModel.AllDayColor;
        }

        private void SetIndicatorColors()
        {
            var indicators = CalendarDayViewModel.PartDayColors.Select(GetIndicator);
            // Clearing before adding lets SetSelected rebuild the dots repeatedly without
            // duplicating them.
            _indicatorsLayout.Children.Clear();
            _indicatorsLayout.Children.AddRange(indicators);
        }

        private void SetLabelStyle()
        {
            // Branch order matters: header first, then today, then past days, with future days
            // last, so today is never styled as past.
            if (CalendarDayViewModel.IsWeekHeader)
            {
                _dayLabel.SetStyle(AppResources.Styles.Labels.Black12Light);
            }
            else if (CalendarDayViewModel.Date.IsToday())
            {
                _dayLabel.SetStyle(AppResources.Styles.Labels.Black17Bold);
            }
            else if (CalendarDayViewModel.Date < System.DateTime.Today)
            {
                // Past days are styled by matching AllDayColor against the availability colours:
                // not-available, available, or neither.
                if (CalendarDayViewModel.AllDayColor == AvailabilityType.NotAvailable.GetColor())
                {
                    _dayLabel.SetStyle(AppResources.Styles.Labels.PastDayForRed17Light);
                }
                else if (CalendarDayViewModel.AllDayColor == AvailabilityType.Available.GetColor())
                {
                    _dayLabel.SetStyle(AppResources.Styles.Labels.PastDayAvailable17Light);
                }
                else
                {
                    _dayLabel.SetStyle(AppResources.Styles.Labels.PastDay17Light);
                }
            }
            else
            {
                _dayLabel.SetStyle(AppResources.Styles.Labels.Black17Light);
            }
        }

        private Color GetDayBorderColor()
        {
            var color = Color.Transparent;
            // A blackout border is drawn only for a visible blackout day; any other day gets a
            // transparent border.
            if (CalendarDayViewModel.IsVisible && CalendarDayViewModel.IsBlackoutDay)
            {
                color = AppResources.Colors.Calendar.Blackout;
            }

            return color;
        }

        private Frame GetIndicator(Color color)
        {
            var indicator = new Frame();
            // Gray dots get a separate gray border colour; any other dot's border matches its
            // fill.
            indicator.BorderColor = color == AppResources.Colors.Calendar.Gray ? AppResources.Colors.Calendar.PastBorderGray : color;
            indicator.Padding = new Thickness(0);
            indicator.CornerRadius = IndicatorHeight / 2;
            indicator.BackgroundColor = color;
            indicator.WidthRequest = IndicatorHeight;
            indicator.HeightRequest = IndicatorHeight;
            indicator.HasShadow = false;
            indicator.VerticalOptions = LayoutOptions.Center;
            indicator.HorizontalOptions = LayoutOptions.Center;
            return indicator;
        }
    }
}

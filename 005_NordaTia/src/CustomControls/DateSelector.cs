/*
 * A month picker: a centred label shows Date as month and year, with arrows on each side that step
 * Date back or forward by one month. A tap on an arrow sets Date, and the change callback rewrites
 * the label. That keeps the label in step whether Date changes by a tap or by a binding.
 * IsLeftEnabled and IsRightEnabled turn each arrow's tap area on or off and swap its image between
 * normal and disabled. The constructor must load the image sources before calling Initialize, and
 * must build the child views before adding them to the grid.
 */
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.Resources;
using System;
using Xamarin.Forms;
using static Common.Helpers.BindingHelper;
using static Common.Infrastructure.Extensions.DeviceExtensions;
using CommonHelper = Common.Helpers;
using Common.Helpers;
using System.Globalization;

namespace NordaTia.CustomControls
{
    public class DateSelector : Grid
    {
        private readonly ImageSource _leftArrowImageSource;
        private readonly ImageSource _leftArrowDisabledImageSource;
        private readonly ImageSource _rightArrowImageSource;
        private readonly ImageSource _rightArrowDisabledImageSource;

        private Label _dateLabel;
        private Image _leftArrowImage;
        private Image _rightArrowImage;
        private ContentView _leftArrowView;
        private ContentView _rightArrowView;

        public static double HEIGHT = DeviceValue(50);

        private static readonly int ArrowSize = DeviceValue(20);

        /// <summary>
        /// Date binds two-way, so a month picked with the arrows flows back to the bound source.
        /// Both arrow flags default to true, so their callbacks do not run until a flag is set to
        /// false.
        /// </summary>
        public static readonly BindableProperty DateProperty = Create<DateSelector, DateTime?>(nameof(Date), default(DateTime?), DateChanged, BindingMode.TwoWay);
        public static readonly BindableProperty IsLeftEnabledProperty = Create<DateSelector, bool>(nameof(IsLeftEnabled), true, IsLeftEnabledChanged);
        public static readonly BindableProperty IsRightEnabledProperty = Create<DateSelector, bool>(nameof(IsRightEnabled), true, IsRightEnabledChanged);

        public DateSelector()
        {
            // The sources are loaded before Initialize because Initialize uses the enabled sources
            // as the arrows' starting images.
            _leftArrowImageSource = ImageSource.FromFile("left_arrow");
            _leftArrowDisabledImageSource = ImageSource.FromFile("left_arrow_disabled");
            _rightArrowImageSource = ImageSource.FromFile("right_arrow");
            _rightArrowDisabledImageSource = ImageSource.FromFile("right_arrow_disabled");

            HeightRequest = HEIGHT;

            Initialize();

            // The arrow columns size to their content and the label's column takes the rest of the
            // width, so the month text stays centred between the arrows.
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = GridLength.Star
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                }
            };

            Children.Add(_leftArrowView, 0, 0);
            Children.Add(_dateLabel, 1, 0);
            Children.Add(_rightArrowView, 2, 0);
        }

        /// <summary>
        /// Hides the base Opacity, so it works only when called through a DateSelector reference.
        /// It fades the three children rather than the grid itself, and reading it returns the
        /// label's opacity.
        /// </summary>
        public new double Opacity
        {
            get => _dateLabel.Opacity;
            set
            {
                _dateLabel.Opacity = value;
                _leftArrowView.Opacity = value;
                _rightArrowView.Opacity = value;
            }
        }

        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public bool IsLeftEnabled
        {
            get => (bool)GetValue(IsLeftEnabledProperty);
            set => SetValue(IsLeftEnabledProperty, value);
        }

        public bool IsRightEnabled
        {
            get => (bool)GetValue(IsRightEnabledProperty);
            set => SetValue(IsRightEnabledProperty, value);
        }

        private static void DateChanged(DateSelector dateSelector, DateTime? oldValue, DateTime? newValue)
        {
            // A null Date sets null text and leaves the label blank. When no default culture has
            // been set, the provider is null and the thread's current culture names the month.
            dateSelector._dateLabel.Text = newValue?.ToString("MMMM yyyy", CultureInfo.DefaultThreadCurrentCulture);
        }

        private static void IsLeftEnabledChanged(DateSelector dateSelector, bool oldValue, bool newValue)
        {
            // Both the tap view's enabled state and its image change, so the arrow looks disabled
            // and is disabled together.
            dateSelector._leftArrowView.IsEnabled = newValue;
            dateSelector._leftArrowImage.Source = newValue ? dateSelector._leftArrowImageSource : dateSelector._leftArrowDisabledImageSource;
        }

        private static void IsRightEnabledChanged(DateSelector dateSelector, bool oldValue, bool newValue)
        {
            dateSelector._rightArrowView.IsEnabled = newValue;
            dateSelector._rightArrowImage.Source = newValue ? dateSelector._rightArrowImageSource : dateSelector._rightArrowDisabledImageSource;
        }

        private void Initialize()
        {
            _dateLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = NordaTia.Resources.AppResources.Styles.Labels.Black20
            };

            _leftArrowImage = new Image
            {
                HeightRequest = ArrowSize,
                WidthRequest = ArrowSize,
                Source = _leftArrowImageSource,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };

            _rightArrowImage = new Image
            {
                HeightRequest = ArrowSize,
                WidthRequest = ArrowSize,
                Source = _rightArrowImageSource,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            // The ThreadSafeCommand wrappers run the arrow handlers when an arrow is tapped. The
            // tap recognizers sit on the padded ContentViews rather than on the small images, so
            // the whole padded strip is tappable.
            var tapLeftArrowGestureRecognizer = new TapGestureRecognizer
            {
                Command = new ThreadSafeCommand(LeftArrowHandler, 300, false)
            };

            var tapRightArrowGestureRecognizer = new TapGestureRecognizer
            {
                Command = new ThreadSafeCommand(RightArrowHandler, 300, false)
            };

            _leftArrowView = new ContentView
            {
                Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0),
                GestureRecognizers =
                {
                    tapLeftArrowGestureRecognizer
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = _leftArrowImage
            };

            _rightArrowView = new ContentView
            {
                Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0),
                GestureRecognizers =
                {
                    tapRightArrowGestureRecognizer
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = _rightArrowImage
            };
        }

        private void LeftArrowHandler()
        {
            // With no Date yet, the step starts from the current time. AddMonths clamps the day,
            // so day 31 stepped into a 30-day month becomes day 30, and stepping back again does
            // not restore day 31.
            Date = (Date ?? DateTime.Now).AddMonths(-1);
        }

        private void RightArrowHandler()
        {
            Date = (Date ?? DateTime.Now).AddMonths(1);
        }
    }
}

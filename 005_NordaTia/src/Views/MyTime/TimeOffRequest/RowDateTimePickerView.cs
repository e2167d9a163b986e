/*
 * Builds a tappable form row with a name on the left, a time string on the right, an optional
 * error text and an underline separator. An inline date picker can unfold below the row. Callers
 * set or bind the bindable properties, and OnPropertyChanged copies each new value onto the inner
 * control that displays it. Initialize creates the controls, BuildLayout arranges them and
 * ApplyStyles styles them, so Initialize must run before the other two.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Common.UI.CustomControls;
using Common.UI.Views;
using Common.Helpers;
using Common.UI.Extensions;
using NordaTia.Resources;
using DeviceHelper = Common.Infrastructure.Extensions.DeviceExtensions;
using StyleHelper = Common.UI.Extensions.StyleExtensions;
using NordaTia.CustomControls;

namespace NordaTia.Views.MyTime.TimeOffRequest
{
    public class RowDateTimePickerView : BaseView
    {
        #region Bindable Properties

        /// <summary>
        /// Each property here is mirrored onto an inner control in OnPropertyChanged. That handler
        /// runs only when a value changes, so the defaults are never pushed, and inner controls
        /// keep their own initial settings until a property is first set.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindingHelper.Create<RowDateTimePickerView, string>(nameof(Name), string.Empty, null, BindingMode.Default);

        public static readonly BindableProperty TimeStringProperty = BindingHelper.Create<RowDateTimePickerView, string>(nameof(TimeString), string.Empty, null, BindingMode.Default);

        public static readonly BindableProperty ErrorProperty = BindingHelper.Create<RowDateTimePickerView, string>(nameof(Error), string.Empty, null, BindingMode.Default);

        /// <summary>
        /// A default of 0.0 does not hide the row. _grid.Opacity is assigned only when this
        /// property changes, so the grid stays fully opaque until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty ContainerOpacityProperty = BindingHelper.Create<RowDateTimePickerView, double>(nameof(ContainerOpacity), 0.0, null, BindingMode.Default);

        public static readonly BindableProperty IsContainerEnabledProperty = BindingHelper.Create<RowDateTimePickerView, bool>(nameof(IsContainerEnabled), true, null, BindingMode.Default);

        public static readonly BindableProperty SelectCommandProperty = BindingHelper.Create<RowDateTimePickerView, ICommand>(nameof(SelectCommand), null, null, BindingMode.Default);

        public static readonly BindableProperty TimeColorProperty = BindingHelper.Create<RowDateTimePickerView, Color>(nameof(TimeColor), default(Color), null, BindingMode.Default);

        public static readonly BindableProperty DatePickeModeProperty = BindingHelper.Create<RowDateTimePickerView, InlineDatePicker.DatePickerMode>(nameof(DatePickeMode), InlineDatePicker.DatePickerMode.Date, null, BindingMode.Default);

        public static readonly BindableProperty DateProperty = BindingHelper.Create<RowDateTimePickerView, DateTime>("PropertyName", DateTime.Now, null, BindingMode.TwoWay);

        public static readonly BindableProperty DatePickerIsVisibleProperty = BindingHelper.Create<RowDateTimePickerView, bool>(nameof(DatePickerIsVisible), false, null, BindingMode.Default);

        public static readonly BindableProperty MinimumDateProperty = BindingHelper.Create<RowDateTimePickerView, DateTime>(nameof(MinimumDate), DateTime.MinValue, null, BindingMode.Default);

        public static readonly BindableProperty MaximumDateProperty = BindingHelper.Create<RowDateTimePickerView, DateTime>(nameof(MaximumDate), DateTime.MaxValue, null, BindingMode.Default);

        public static readonly BindableProperty MinuteIntervalProperty = BindingHelper.Create<InlineDatePicker, int>(nameof(MinuteInterval), 1, null, BindingMode.Default);

        #endregion

        #region Public Properties

        /// <summary>
        /// Public so owners can bind the picker's Date directly, as
        /// TimeOffRequestDateTimeLayoutView does. It is null until Initialize runs.
        /// </summary>
        public InlineDatePicker DatePicker { get; set; }

        public int MinuteInterval
        {
            get { return (int)GetValue(MinuteIntervalProperty); }
            set { SetValue(MinuteIntervalProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string TimeString
        {
            get { return (string)GetValue(TimeStringProperty); }
            set { SetValue(TimeStringProperty, value); }
        }

        public string Error
        {
            get { return (string)GetValue(ErrorProperty); }
            set { SetValue(ErrorProperty, value); }
        }

        public double ContainerOpacity
        {
            get { return (double)GetValue(ContainerOpacityProperty); }
            set { SetValue(ContainerOpacityProperty, value); }
        }

        public bool IsContainerEnabled
        {
            get { return (bool)GetValue(IsContainerEnabledProperty); }
            set { SetValue(IsContainerEnabledProperty, value); }
        }

        public ICommand SelectCommand
        {
            get { return (ICommand)GetValue(SelectCommandProperty); }
            set { SetValue(SelectCommandProperty, value); }
        }

        public Color TimeColor
        {
            get { return (Color)GetValue(TimeColorProperty); }
            set { SetValue(TimeColorProperty, value); }
        }

        public InlineDatePicker.DatePickerMode DatePickeMode
        {
            get { return (InlineDatePicker.DatePickerMode)GetValue(DatePickeModeProperty); }
            set { SetValue(DatePickeModeProperty, value); }
        }

        public bool DatePickerIsVisible
        {
            get { return (bool)GetValue(DatePickerIsVisibleProperty); }
            set { SetValue(DatePickerIsVisibleProperty, value); }
        }

        public DateTime MinimumDate
        {
            get { return (DateTime)GetValue(MinimumDateProperty); }
            set { SetValue(MinimumDateProperty, value); }
        }

        public DateTime MaximumDate
        {
            get { return (DateTime)GetValue(MaximumDateProperty); }
            set { SetValue(MaximumDateProperty, value); }
        }

        #endregion

        #region Private Properties

        private ExtendedLabel _nameLabel;

        private ExtendedLabel _timeLabel;

        private ExtendedLabel _errorLabel;

        /// <summary>
        /// Attached to _grid, so a tap anywhere on the name/time row runs SelectCommand. Taps on
        /// the unfolded date picker below the row do not.
        /// </summary>
        private TapGestureRecognizer _tapRecognizer;

        private Grid _grid;

        private SeparatorView _pickerBottomSeparator;

        #endregion

        public RowDateTimePickerView()
        {
            // -1 leaves the height request unset, so the view sizes to its content. That is the
            // fixed-height row, plus the picker and its separator when they are shown.
            HeightRequest = -1;
        }

        /// <summary>
        /// Creates every control that BuildLayout, ApplyStyles and OnPropertyChanged touch, and
        /// calls base.Initialize only after all of them exist.
        /// </summary>
        public override void Initialize()
        {
            _nameLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            _timeLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            _errorLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, DeviceHelper.DeviceValue(Device.RuntimePlatform == "iOS" ? 6 : 4), Common.Resources.AppResources.Constants.HorizontalPadding, 0)
            };

            // Starts hidden and in Date mode, matching the DatePickerIsVisible and DatePickeMode
            // defaults, because those defaults are never pushed here.
            DatePicker = new InlineDatePicker
            {
                Mode = InlineDatePicker.DatePickerMode.Date,
                TextColor = Color.Black,
                IsVisible = false
            };

            _tapRecognizer = new TapGestureRecognizer();

            // Row 0 is star-sized and holds the name/time strip, with the error label overlaid in
            // the same cell. Row 1 is auto-sized and holds the underline separator, so the strip
            // gets RowHeight minus the separator.
            _grid = new Grid
            {
                HeightRequest = AppResources.Constants.RowHeight,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    }
                },
                GestureRecognizers = { _tapRecognizer }
            };

            // Shown and hidden together with DatePicker, so the unfolded picker gets its own
            // bottom line.
            _pickerBottomSeparator = new SeparatorView(SeparatorView.Orientation.Horizontal)
            {
                IsVisible = false
            };

            base.Initialize();

        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            _grid.Children.Add(new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    _nameLabel,
                    _timeLabel
                },
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0)
            }, 0, 0);

            _grid.Children.Add(
                new SeparatorView(SeparatorView.Orientation.Horizontal)
                , 0, 1);

            // Added after the strip into the same cell, so it is drawn on top of it. Its end
            // alignment and top margin put the error near the top right, while the time text stays
            // vertically centred.
            _grid.Children.Add(_errorLabel, 0, 0);

            // Stacked with no spacing: the fixed-height row, then the picker, then its separator.
            // Showing the picker therefore grows the view downward.
            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children =
                {
                    _grid, DatePicker, _pickerBottomSeparator
                }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _nameLabel.SetStyle(AppResources.Styles.MyProfile.ValueEntry);
            _timeLabel.SetStyle(AppResources.Styles.MyProfile.ValueEntry);
            _errorLabel.SetStyle(AppResources.Styles.MyProfile.ErrorLabel);
        }

        /// <summary>
        /// Maps each property change to one inner control. The checks are independent ifs, but for
        /// any one name at most one matches. Every control used here is created in Initialize, so
        /// none of these properties may change before Initialize has run.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == NameProperty.PropertyName)
            {
                _nameLabel.Text = Name;
            }
            if (propertyName == TimeStringProperty.PropertyName)
            {
                _timeLabel.Text = TimeString;
            }
            if (propertyName == ErrorProperty.PropertyName)
            {
                _errorLabel.Text = Error;
            }
            if (propertyName == ContainerOpacityProperty.PropertyName)
            {
                _grid.Opacity = ContainerOpacity;
            }
            if (propertyName == IsContainerEnabledProperty.PropertyName)
            {
                // Only the row grid is disabled; the date picker below keeps its own enabled
                // state.
                _grid.IsEnabled = IsContainerEnabled;
            }
            if (propertyName == SelectCommandProperty.PropertyName)
            {
                // Swapping the command on the existing recognizer keeps the same gesture attached
                // to _grid.
                _tapRecognizer.Command = SelectCommand;
            }
            if (propertyName == TimeColorProperty.PropertyName)
            {
                _timeLabel.TextColor = TimeColor;
            }
            if (propertyName == DatePickeModeProperty.PropertyName)
            {
                DatePicker.Mode = DatePickeMode;
            }
            if (propertyName == DatePickerIsVisibleProperty.PropertyName)
            {
                // The picker and its bottom separator are toggled together, so the separator never
                // appears without the picker.
                DatePicker.IsVisible = DatePickerIsVisible;
                _pickerBottomSeparator.IsVisible = DatePickerIsVisible;
            }
            if (propertyName == MinimumDateProperty.PropertyName)
            {
                DatePicker.MinimumDate = MinimumDate;
            }
            if (propertyName == MaximumDateProperty.PropertyName)
            {
                DatePicker.MaximumDate = MaximumDate;
            }
            if (propertyName == MinuteIntervalProperty.PropertyName)
            {
                DatePicker.MinuteInterval = MinuteInterval;
            }
        }
    }
}

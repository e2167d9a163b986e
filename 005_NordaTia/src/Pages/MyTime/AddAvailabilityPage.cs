/*
 * Builds the screen for adding one availability entry for a single weekday. It shows a day
 * heading, an availability-type row, an all-day switch and start and end time pickers inside a
 * scroll view, with a Done button pinned below. Initialize creates the controls and gives each one
 * its sub-view-model from ViewModel, BuildLayout places them, and SetBindings wires the heading,
 * the button state and the command to the view model. The page-level SelectedTimeIndex is bound to
 * the view model, and each change to it scrolls the matching time picker into view. State carries
 * the entered values across a save and restore, and restoring ends by re-running the view model's
 * time check.
 */
using System;
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using NordaTia.Pages.Availability;
using NordaTia.ViewModels.MyTime.AddAvailability;
using NordaTia.Views.MyProfile;
using NordaTia.Views.MyTime.AddAvalability;
using NordaTia.Views.MyTime.TimeOffRequest;
using Xamarin.Essentials;
using Xamarin.Forms;
using AvalabilityStyles = NordaTia.Resources.AppResources.Styles.AvalabilityStyles;
using Buttons = NordaTia.Resources.AppResources.Styles.Buttons;
using Colors = NordaTia.Resources.AppResources.Colors;
using SafeAreaResources = NordaTia.Resources.AppResources.SafeAreaResources;

namespace NordaTia.Pages.MyTime
{
    public class AddAvailabilityPage : BaseAvailabilityPage<AddAvailabilityViewModel, AddAvailabilityPage.State>
    {
        /// <summary>
        /// Snapshot of the form's editable values. SaveStateImpl fills every property from the view
        /// model and RestoreStateImpl writes each one back, so a field added here needs both
        /// methods updated.
        /// </summary>
        public class State : AvailabilityPageState
        {
            public DayOfWeek DayOfWeek { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public bool IsAllDay { get; set; }
            public NordaTia.Models.Enums.AvailabilityType SelectedAvailabilityType { get; set; }
        }

        private ExtendedLabel _dayOfWeek;
        private AvailabilityTypeRowView _avalabilityTypeView;
        private RowSwitchView _allDayView;
        private TimeOffRequestDateTimeLayoutView _startTimeView;
        private TimeOffRequestDateTimeLayoutView _endTimeView;
        private ExtendedButton _doneButton;
        private StackLayout _mainLayout;
        private ScrollView _scrollView;

        /// <summary>
        /// Mirrors ViewModel.SelectedTimeIndex through the binding set in SetBindings. It lives on
        /// the page so that OnPropertyChanged can react to its changes by scrolling.
        /// </summary>
        public int SelectedTimeIndex
        {
            get { return (int) GetValue(SelectedTimeIndexProperty); }
            set { SetValue(SelectedTimeIndexProperty, value); }
        }

        public static readonly BindableProperty SelectedTimeIndexProperty = BindingHelper.Create<AddAvailabilityPage, int>("SelectedTimeIndex", 0);


        /// <summary>
        /// Seeds the view model with the weekday the entry is for. The parameterless constructor
        /// leaves DayOfWeek as the view model holds it unless RestoreStateImpl sets it from saved
        /// State.
        /// </summary>
        public AddAvailabilityPage(DayOfWeek dayOfWeek)
        {
            ViewModel.DayOfWeek = dayOfWeek;
        }

        public AddAvailabilityPage()
        {
        }

        #region IRestorablePage implementation

        /// <summary>
        /// Writes the toggle, both times and the type before calling CheckTime, so the check works
        /// on the restored values rather than on the view model's defaults.
        /// </summary>
        protected override void RestoreStateImpl(State state)
        {
            ViewModel.DayOfWeek = state.DayOfWeek;
            ViewModel.AllDayViewModel.IsToggled = state.IsAllDay;
            ViewModel.StartTimeViewModel.DateTime = state.StartTime;
            ViewModel.EndTimeViewModel.DateTime = state.EndTime;
            ViewModel.AvalabilityTypeRowViewModel.AvalabilityType = state.SelectedAvailabilityType;

            // isStartDate is false so the restored end time is kept as saved rather than
            // recalculated from the start time.
            ViewModel.CheckTime(isStartDate: false);
        }

        protected override State SaveStateImpl()
        {
            return new State
            {
                DayOfWeek = ViewModel.DayOfWeek,
                StartTime = ViewModel.StartTimeViewModel.DateTime,
                EndTime = ViewModel.EndTimeViewModel.DateTime,
                IsAllDay = ViewModel.AllDayViewModel.IsToggled,
                SelectedAvailabilityType = ViewModel.AvalabilityTypeRowViewModel.AvalabilityType
            };
        }

        #endregion

        #region Base methods

        protected override void Initialize()
        {
            base.Initialize();

            _dayOfWeek = new ExtendedLabel
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness()
                {
                    Top = DeviceExtensions.OnDevice(14),
                    Bottom = DeviceExtensions.OnDevice(14),
                }
            };

            _avalabilityTypeView = new AvailabilityTypeRowView
            {
                ViewModel = ViewModel.AvalabilityTypeRowViewModel
            };

            _allDayView = new RowSwitchView {ViewModel = ViewModel.AllDayViewModel, IsVisible = true};

            _startTimeView = new TimeOffRequestDateTimeLayoutView {ViewModel = ViewModel.StartTimeViewModel};

            _endTimeView = new TimeOffRequestDateTimeLayoutView {ViewModel = ViewModel.EndTimeViewModel};

            Subviews.Add(_avalabilityTypeView);
            Subviews.Add(_allDayView);
            Subviews.Add(_startTimeView);
            Subviews.Add(_endTimeView);

            base.Initialize();

            // Starts disabled. SetBindings then ties both IsEnabled and opacity to IsDoneEnabled,
            // so the dimmed look and the disabled state change together.
            _doneButton = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Text = CommonLabels.Done,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets,
                IsEnabled = false
            };

            _mainLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Children =
                {
                    _avalabilityTypeView, 
                    _allDayView, 
                    _startTimeView, 
                    _endTimeView
                }
            };

            // Only the form scrolls: the day heading, a separator and the white rows sit in the
            // scroll view. The Done button is added outside it in BuildLayout, so it stays
            // visible.
            _scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = new StackLayout
                {
                    BackgroundColor = Colors.Background.LightGray,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill,
                    Children =
                    {
                        _dayOfWeek,
                        new NordaTia.CustomControls.SeparatorView(NordaTia.CustomControls.SeparatorView.Orientation.Horizontal),
                        _mainLayout
                    }
                }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = Colors.Background.LightGray,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    _scrollView,
                    _doneButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _dayOfWeek.SetStyle(
                AvalabilityStyles.AddAvalabilityDayStyle);
            _doneButton.SetStyle(
                Buttons.ButtonMain);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _dayOfWeek.SetBinding(Label.TextProperty, nameof(ViewModel.DayOfWeekString));
            _doneButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsDoneEnabled));
            _doneButton.SetBinding(OpacityProperty, nameof(ViewModel.IsDoneEnabled),
                converter: new DisableOpacityConverter());
            _doneButton.SetBinding(Button.CommandProperty, nameof(ViewModel.DoneCommand));
            // Feeds the view model's index into the page's bindable property, and the change
            // notification from that property drives UpdateScrollPosition.
            this.SetBinding(SelectedTimeIndexProperty, nameof(ViewModel.SelectedTimeIndex));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a SelectedTimeIndex change triggers scrolling; every other property change goes
            // to the base alone.
            if (propertyName.Equals(nameof(SelectedTimeIndex)))
            {
                UpdateScrollPosition();
            }
        }

        private void UpdateScrollPosition()
        {
            // The scroll is queued on the main thread, so it runs on the UI thread after the
            // current property change has finished.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Index 1 brings the start-time picker into view and 2 the end-time picker. Any
                // other value, including the default 0, animates back to the top. For example,
                // setting SelectedTimeIndex to 2 scrolls until _endTimeView is visible.
                switch (SelectedTimeIndex)
                {
                    case 1:
                        _scrollView.ScrollToAsync(_startTimeView, ScrollToPosition.MakeVisible, true);
                        break;
                    case 2:
                        _scrollView.ScrollToAsync(_endTimeView, ScrollToPosition.MakeVisible, true);
                        break;
                    default:
                        _scrollView.ScrollToAsync(0, 0, true);
                        break;
                }
            });
        }
        #endregion
    }
}

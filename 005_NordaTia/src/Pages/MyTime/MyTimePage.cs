/*
 * Hosts three tab views (calendar, availability and time off) in one slot under a segmented
 * control, and shows only the tab that matches the view model's mode. Bindings copy the view
 * model's Mode and IsHintVisible into this page's bindable properties. OnPropertyChanged then
 * reacts in one of two ways: it switches tab and filter-button visibility, or it sizes and shows
 * the hint frame, its triangle and a transparent tap overlay. When the binding context changes,
 * each tab receives its own view model from TabViewModels. SaveState and RestoreState keep the
 * mode plus the calendar and time-off tab states.
 */
using System;
using System.Windows.Input;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources;
using Common.UI;
using Common.UI.CustomControls;
using Common.UI.Pages;
using Common.UI.Views;
using Common.Helpers;
using NordaTia.ViewModels.MyTime;
using NordaTia.Views.MyTime;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using NordaTia.Views.MyTime.Calendar;
using NordaTia.Views.MyTime.Availability;
using NordaTia.Views.MyTime.TimeOff;

namespace NordaTia.Pages.MyTime
{
    public class MyTimePage : BaseDetailPage<MyTimeViewModel>, IRestorablePage<MyTimePage.State>
    {
        #region BindableProperties

        /// <summary>
        /// Bound to ViewModel.Mode in SetBindings; each change drives tab visibility in
        /// OnPropertyChanged.
        /// </summary>
        private static readonly BindableProperty ViewModeProperty = BindingHelper.Create<MyTimePage, MyTimeViewModel.ViewMode>(nameof(ViewMode));

        /// <summary>
        /// Bound to ViewModel.IsHintVisible; when it becomes true, OnPropertyChanged measures the
        /// hint text and resizes the hint frame before showing it.
        /// </summary>
        public static readonly BindableProperty IsHintVisibleProperty =
            BindingHelper.Create<TimeOffTabView, bool>(nameof(IsHintVisible));

        public MyTimeViewModel.ViewMode ViewMode
        {
            get => (MyTimeViewModel.ViewMode) GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        public bool IsHintVisible
        {
            get => (bool) GetValue(IsHintVisibleProperty);
            set => SetValue(IsHintVisibleProperty, value);
        }

        #endregion
        #region Private

        /// <summary>
        /// HintFrameWidth sets both the frame's x position and the width used to measure the hint
        /// label.
        /// </summary>
        private readonly int HintIconSize = DeviceExtensions.OnDevice(18, 27);
        private readonly int HintFrameWidth = DeviceExtensions.OnDevice(255, 383);
        private readonly int HintFrameHeight = DeviceExtensions.DeviceValue(110);
        /// <summary>
        /// TriangleHeight also shifts the frame left from the right edge and down from its anchor,
        /// so the triangle fits above the frame.
        /// </summary>
        private readonly int TriangleWidth = 16;
        private readonly int TriangleHeight = 4;

        /// <summary>
        /// Extra vertical gap between the time-off anchor's bottom and the hint frame.
        /// </summary>
        private const double PopupYOffset = 5;

        private Label _hintLabel;
        private ExtendedFrame _hintFrame;
        private Image _triangleImage;
        /// <summary>
        /// Full-page transparent overlay shown together with the hint; a tap on it runs
        /// HidePopupsCommand.
        /// </summary>
        private BoxView _popupLayout;
        private TapGestureRecognizer _popupRecognizer;

        #endregion

        private SegmentedControl _pageModeControl;
        private CalendarTabView _calendarTabView;
        private AvailabilityTabView _availabilityTabView;
        private TimeOffTabView _timeOffTabView;
        private TapGestureRecognizer _filterTapRecognizer;
        private Image _filterIcon;
        private ContentView _menuContentView;
        private ICommand _openFilterCommand;

        /// <summary>
        /// Created on first access and cached, so every read returns the same command; it pushes
        /// CalendarDetailsPage.
        /// </summary>
        public ICommand OpenFilterCommand =>
            _openFilterCommand ??
                (_openFilterCommand = new Common.Infrastructure.ThreadSafeCommand(async obj =>
                {
                    await Common.Services.Nav.Instance.Push(() => new CalendarDetailsPage()).ConfigureAwait(false);
                }, 0));

        #region Constructors

        public MyTimePage()
        {
        }

        #endregion

        #region Private methods

        protected override void Initialize()
        {
            // All controls are created before base.Initialize, because BuildLayout, SetBindings
            // and OnPropertyChanged dereference these fields.
            _pageModeControl = new SegmentedControl();
            // The calendar tab gets the segmented control as the view it may hide, and a callback
            // that writes the page title into the view model.
            _calendarTabView = new CalendarTabView
            {
                ViewToHide = _pageModeControl,
                SetPageTitleAction = SetPageTitle
            };
            // These start hidden; the ViewMode branch of OnPropertyChanged sets the final
            // visibility of every tab.
            _availabilityTabView = new AvailabilityTabView() {IsVisible = false};
            _timeOffTabView = new TimeOffTabView() {IsVisible = false};
            // The label and frame are input transparent, so taps on the hint fall through to the
            // overlay below and close the popup.
            _hintLabel = new ExtendedLabel
            {
                InputTransparent = true,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = AppResources.Styles.HintLabel,
                MaxRowsCount = -1,               
                Margin = DeviceExtensions.OnDevice(new Thickness(16, 7, 16, 9), new Thickness(24,10,24,14)),
            };

            _hintFrame = new ExtendedFrame
            {
                Padding = 0,
                CornerRadius = DeviceExtensions.OnDevice(12, 16),
                InputTransparent = true,
                BackgroundColor = AppResources.Colors.LoginHintBackground,
                Content = _hintLabel,
                IsVisible = false
            };

            _triangleImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromFile("triangle"),
                IsVisible = false
            };

            _popupRecognizer = new TapGestureRecognizer();
            _popupLayout = new BoxView
            {
                Color = Color.Transparent,
                IsVisible = false,
                GestureRecognizers = {_popupRecognizer},
            };

            Subviews.Add(_calendarTabView);
            Subviews.Add(_availabilityTabView);
            Subviews.Add(_timeOffTabView);

            base.Initialize();
            // _menuContentView stays null until this call, and the ViewMode branch of
            // OnPropertyChanged dereferences it.
            AddFilterSettingsButton();
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            #region Tabs context

            // Pinned at the top at full width; its height comes from its own size request.
            RootRelativeLayout.Children.Add(_pageModeControl,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(p => p.Width));

            // Each tab fills the space from the bottom of the segmented control to the page
            // bottom. For example, a parent height of 800 and a control bottom of 44 give y 44 and
            // height 756. All three tabs share this slot, so only visibility tells them apart.
            RootRelativeLayout.Children.Add(_calendarTabView,
                Constraint.Constant(0),
                Constraint.RelativeToView(_pageModeControl, (parent, view) => view.Bounds.Bottom),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToView(_pageModeControl, (parent, view) => parent.Height - view.Bounds.Bottom)
                );

            RootRelativeLayout.Children.Add(_availabilityTabView,
                Constraint.Constant(0),
                Constraint.RelativeToView(_pageModeControl, (parent, view) => view.Bounds.Bottom),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToView(_pageModeControl, (parent, view) => parent.Height - view.Bounds.Bottom)
            );


            RootRelativeLayout.Children.Add(_timeOffTabView,
                Constraint.Constant(0),
                Constraint.RelativeToView(_pageModeControl, (parent, view) => view.Bounds.Bottom),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToView(_pageModeControl, (parent, view) => parent.Height - view.Bounds.Bottom)
                );

            // Added before the hint frame and triangle so that those draw on top of the overlay.
            RootRelativeLayout.Children.Add(_popupLayout,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height));

            // x = parent width − frame width − triangle height, for example 375 − 255 − 4 = 116. y
            // is the control bottom, plus the anchor's bottom inside the time-off tab, plus the
            // triangle height, plus the offset. No height is set here; OnPropertyChanged later
            // swaps in full bounds that use the measured height.
            RootRelativeLayout.Children.Add(_hintFrame,
                Constraint.FromExpression(() => RootRelativeLayout.Width - HintFrameWidth - TriangleHeight),
                Constraint.FromExpression(() => _pageModeControl.Bounds.Bottom + _timeOffTabView.HintPopupAnchor.Bounds.Bottom + TriangleHeight + PopupYOffset),
                Constraint.FromExpression(() => HintFrameWidth)
            );
           
            // x centers the triangle within an icon-wide slot that ends HorizontalPadding from the
            // right edge. With width 375, padding 16 and icon 18, x = 375 − 16 − 18 + 1 = 342. y
            // places the triangle directly on top of the frame.
            RootRelativeLayout.Children.Add(_triangleImage,
                Constraint.RelativeToParent(parent => parent.Width - AppResources.Constants.HorizontalPadding - HintIconSize + (HintIconSize - TriangleWidth) /2),
                Constraint.RelativeToView(_hintFrame, (parent, sibling) => sibling.Bounds.Top - TriangleHeight),
                Constraint.Constant(TriangleWidth),
                Constraint.Constant(TriangleHeight)
            );

            #endregion
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Each new page view model reassigns the segment items and the three tab contexts.
            ChangeTabsContext();
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            this.SetBinding(ViewModeProperty, nameof(ViewModel.Mode));
            this.SetBinding(IsHintVisibleProperty, nameof(ViewModel.IsHintVisible));

            // Tapping the overlay runs the view model's command for hiding popups.
            _popupRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.HidePopupsCommand));
            _hintLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Hint));
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsHintVisibleProperty.PropertyName)
            {
                if (IsHintVisible)
                {
                    // Measures the wrapped text at the frame's inner width with unbounded height,
                    // margins included, so the frame grows to fit every line.
                    var height = _hintLabel.Measure(HintFrameWidth - _hintFrame.Padding.HorizontalThickness, double.MaxValue, MeasureFlags.IncludeMargins);
                    // Replaces the earlier x/y/width constraints with full bounds that include the
                    // measured height; ForceLayout applies the change at once.
                    RelativeLayout.SetBoundsConstraint(_hintFrame, BoundsConstraint.FromExpression(() => new Rectangle(
                        RootRelativeLayout.Width - HintFrameWidth - TriangleHeight,
                        _pageModeControl.Bounds.Bottom + _timeOffTabView.HintPopupAnchor.Bounds.Bottom + TriangleHeight + PopupYOffset, HintFrameWidth, height.Request.Height), null));

                    RootRelativeLayout.ForceLayout();
                }
                // Hiding only toggles visibility; the last computed bounds remain for the next
                // show.
                _popupLayout.IsVisible = IsHintVisible;
                _hintFrame.IsVisible = IsHintVisible;
                _triangleImage.IsVisible = IsHintVisible;
            }
            else if (propertyName == ViewModeProperty.PropertyName)
            {
                // Exactly one tab is visible for a given mode, and the filter button appears only
                // in Calendar mode.
                _calendarTabView.IsVisible = ViewMode == MyTimeViewModel.ViewMode.Calendar;
                _availabilityTabView.IsVisible = ViewMode == MyTimeViewModel.ViewMode.Availability;

                _timeOffTabView.IsVisible = ViewMode == MyTimeViewModel.ViewMode.TimeOff;
                _menuContentView.IsVisible = ViewMode == MyTimeViewModel.ViewMode.Calendar;
            }
        }

        /// <summary>
        /// Only the mode and the calendar and time-off tab states are captured; the availability
        /// tab's state is not saved.
        /// </summary>
        public State SaveState()
        {
            return new State
            {
                Mode = ViewModel.Mode,
                Calendar = _calendarTabView.SaveState(),
                TimeOff = _timeOffTabView.SaveState()
            };
        }

        public void RestoreState(State state)
        {
            // The mode is set on the view model, and the ViewMode binding then updates tab
            // visibility here.
            ViewModel.Mode = state.Mode;
            _calendarTabView.RestoreState(state.Calendar);
            _timeOffTabView.RestoreState(state.TimeOff);
        }

        /// <summary>
        /// Snapshot type used by SaveState and RestoreState.
        /// </summary>
        public class State
        {
            public MyTimeViewModel.ViewMode Mode { get; set; }
            public CalendarTabView.State Calendar { get; set; }
            public TimeOffTabView.State TimeOff { get; set; }
        }

        private void AddFilterSettingsButton()
        {
            _filterTapRecognizer = new TapGestureRecognizer {Command = OpenFilterCommand};
            _filterIcon = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = DeviceExtensions.OnDevice(25, 37.5),
                WidthRequest = DeviceExtensions.OnDevice(25, 37.5),
                Source = ImageSource.FromFile("calendar_filter"),
            };
            _menuContentView = new ContentView
            {
                WidthRequest = 80,
                HeightRequest = 60,
                Content = _filterIcon,
                GestureRecognizers = {_filterTapRecognizer}
            };

            // The filter button goes into the navigation bar's third slot; the first two are
            // passed as null.
            NavigationBar.AddItems(null, null, _menuContentView);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Passed to the calendar tab as SetPageTitleAction, so that tab can change the page title
        /// through the view model.
        /// </summary>
        private void SetPageTitle(string pageTitle)
        {
            ViewModel.PageTitle = pageTitle;
        }

        private void ChangeTabsContext()
        {
            _pageModeControl.ItemsSource = ViewModel.ModeItems;
            _calendarTabView.BindingContext = ViewModel.TabViewModels[MyTimeViewModel.ViewMode.Calendar];
            _availabilityTabView.BindingContext = ViewModel.TabViewModels[MyTimeViewModel.ViewMode.Availability];
            _timeOffTabView.BindingContext = ViewModel.TabViewModels[MyTimeViewModel.ViewMode.TimeOff];
        }

        #endregion
    }
}

/*
 * Builds the notification-settings screen: a scrolling list of setting rows with a save button
 * below it, plus a hint popup drawn over everything, all bound to NotificationSettingsViewModel.
 * Initialize creates the hidden row views and registers them in Subviews before base.Initialize,
 * then builds the labels, button, hint parts and scroll view. BuildLayout puts the scroll view and
 * button into Content and stacks the tap catcher, hint frame and triangle on RootRelativeLayout.
 * SetBindings ties visibility, commands and two page properties to the view model, and
 * OnPropertyChanged reacts to those two by placing the hint or scrolling. SaveState and
 * RestoreState copy view-model values to and from PageState.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.NotificationSettings;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;
using static Common.Resources.AppResources.Constants;
using static NordaTia.Resources.AppResources.Colors.AppColors;
using static NordaTia.Resources.AppResources.Colors.Background;
using static NordaTia.Resources.AppResources.Styles;

namespace NordaTia.Pages.NotificationSettings
{
    public class NotificationSettingsPage : BaseNavigationPage<NotificationSettingsViewModel>, IRestorablePage<NotificationSettingsPage.PageState>
    {
        #region Public Properties
        /// <summary>
        /// Bound to the view model's IsHintVisible in SetBindings. Each change runs UpdateHintPopup
        /// through OnPropertyChanged, which shows or hides the popup overlay.
        /// </summary>
        public static readonly BindableProperty IsHintVisibleProperty = BindingHelper.Create<NotificationSettingsPage, bool>(
            nameof(IsHintVisible), false);

        public bool IsHintVisible
        {
            get => (bool)GetValue(IsHintVisibleProperty);
            set => SetValue(IsHintVisibleProperty, value);
        }

        /// <summary>
        /// Bound to the view model's SelectedTimeIndex. On change, UpdateScrollPosition scrolls to
        /// the from-time row for 1 and the to-time row for 2, and to the top for any other value.
        /// </summary>
        public static readonly BindableProperty SelectedTimeIndexProperty = BindingHelper.Create<NotificationSettingsPage, int>(
            nameof(SelectedTimeIndex), 0);

        public int SelectedTimeIndex
        {
            get => (int)GetValue(SelectedTimeIndexProperty);
            set => SetValue(SelectedTimeIndexProperty, value);
        }
        #endregion

        #region Private Properties
        ExtendedLabel _preferredMethodLabel;
        ExtendedLabel _receiveNotificationLabel;
        ExtendedLabel _statusLabel;
        RowSwitchView _receiveNotificationView;
        RowSwitchView _doNotDisturbView;
        RowSwitchButtonsView _preferredMethodView;
        RowExtendedOptionView _notificationDaysView;
        RowTimeView _fromTimeView;
        RowTimeView _toTimeView;
        Image _hintImage;
        Image _triangleImage;
        StackLayout _receiveNotificationStack;
        /// <summary>
        /// Transparent box stretched over the whole root layout while the hint is open. A tap
        /// anywhere outside the hint lands on it and runs HidePopupsCommand.
        /// </summary>
        BoxView _popupLayout;
        ExtendedLabel _hintLabel;
        Frame _hintFrame;
        TapGestureRecognizer _hintRecognizer;
        TapGestureRecognizer _popupRecognizer;
        ExtendedButton _saveButton;
        ScrollView _scrollView;
        ContentView _statusContentView;

        /// <summary>
        /// Top margin of the section header labels. OnDevice picks one of its two values by device
        /// kind.
        /// </summary>
        readonly int SectionVerticalPadding =
            DeviceExtensions.OnDevice(20, 30);

        readonly int HintIconSize =
            DeviceExtensions.OnDevice(18, 27);

        readonly int HintFrameWidth =
            DeviceExtensions.DeviceValue(255);

        /// <summary>
        /// Used only for the hint frame's first bounds in BuildLayout. UpdateHintPopup replaces it
        /// with the measured height of the hint text.
        /// </summary>
        readonly int HintFrameHeight =
            DeviceExtensions.DeviceValue(52);

        /// <summary>
        /// Size of the pointer above the hint frame, in fixed units that DeviceValue does not
        /// scale. TriangleHeight also serves as the gap between the frame and the right edge, and
        /// between the frame and the row above it.
        /// </summary>
        readonly int TriangleWidth = 16;
        readonly int TriangleHeight = 4;
        #endregion

        #region Constructors
        public NotificationSettingsPage() : base(true, false, false, true, false)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The collections are stored as the references the getters return. NotificationDays is
        /// read from a static member of the view-model class, not from the instance.
        /// </summary>
        public PageState SaveState() => new PageState
        {
            NotificationDays = NotificationSettingsViewModel.NotificationDays,
            PrevNotificationDays = ViewModel.PrevNotificationDays,
            WeekEndingDay = ViewModel.WeekEndingDay,
            DoNotDisturb = ViewModel.DoNotDisturbViewModel.IsToggled,
            ExpectedMethod = ViewModel.ExpectedMethod,
            ReceiveNotifications = ViewModel.ReceiveNotificationViewModel.IsToggled,
            FromTime = ViewModel.FromTimeViewModel.DateTime,
            ToTime = ViewModel.ToTimeViewModel.DateTime,
            PreferredMode = ViewModel.PreferredMethodViewModel.SelectedButton,
            AvailableModes = ViewModel.PreferredMethodViewModel.Buttons,
            OptOutOfNotificationAllowed = ViewModel.OptOutOfNotificationAllowed,
            OpenShiftsNotificationHour = ViewModel.OpenShiftsNotificationHour,
            IsChanged = ViewModel.IsChanged,
        };

        /// <summary>
        /// Writes each saved value back into the view model and its child row view models. Buttons
        /// is assigned before SelectedButton, so the selection is set against the restored set of
        /// modes. IsChanged is assigned last, so whatever the setters above did to it is replaced
        /// by the saved flag.
        /// </summary>
        public void RestoreState(PageState state)
        {
            ViewModel.IsFirstLoad = false;

            NotificationSettingsViewModel.NotificationDays = state.NotificationDays;
            ViewModel.PrevNotificationDays = state.PrevNotificationDays;
            ViewModel.WeekEndingDay = state.WeekEndingDay;
            ViewModel.ExpectedMethod = state.ExpectedMethod;
            ViewModel.DoNotDisturbViewModel.IsToggled = state.DoNotDisturb;
            ViewModel.ReceiveNotificationViewModel.IsToggled = state.ReceiveNotifications;
            ViewModel.FromTimeViewModel.DateTime = state.FromTime;
            ViewModel.ToTimeViewModel.DateTime = state.ToTime;
            ViewModel.PreferredMethodViewModel.Buttons = state.AvailableModes;
            ViewModel.OpenShiftsNotificationHour = state.OpenShiftsNotificationHour;
            ViewModel.PreferredMethodViewModel.SelectedButton = state.PreferredMode;
            ViewModel.OptOutOfNotificationAllowed = state.OptOutOfNotificationAllowed;
            ViewModel.IsChanged = state.IsChanged;
        }

        /// <summary>
        /// Plain snapshot of the editable settings. PreferredMode has the same long type as the
        /// AvailableModes keys.
        /// </summary>
        public class PageState
        {
            public bool IsChanged { get; set; }
            public bool OptOutOfNotificationAllowed { get; set; }
            public IEnumerable<DayOfWeek> NotificationDays { get; set; }
            public IEnumerable<DayOfWeek> PrevNotificationDays { get; set; }
            public NotificationMethod ExpectedMethod { get; set; }
            public DayOfWeek WeekEndingDay { get; set; }
            public bool ReceiveNotifications { get; set; }
            public bool DoNotDisturb { get; set; }
            public DateTime FromTime { get; set; }
            public DateTime ToTime { get; set; }
            public long PreferredMode { get; set; }
            public IDictionary<long, string> AvailableModes { get; set; }
            public long OpenShiftsNotificationHour { get; set; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The six row views are created hidden and added to Subviews before base.Initialize runs.
        /// The rest of the controls are built after it. Most AutomationIds are the page type name
        /// plus "__" and the field name, for example "NotificationSettingsPage__toTimeView".
        /// </summary>
        protected override void Initialize()
        {
            _receiveNotificationView = new RowSwitchView
            {
                ViewModel = ViewModel.ReceiveNotificationViewModel,
                IsVisible = false
            };

            // The constructor argument is a device-dependent value, 160 or 260.
            _notificationDaysView = new RowExtendedOptionView(DeviceExtensions.OnDevice(160, 260))
            {
                ViewModel = ViewModel.NotidficationDaysViewModel,
                IsVisible = false,
                AutomationId = GetType().Name + "__notificationDaysView"
            };

            _doNotDisturbView = new RowSwitchView
            {
                ViewModel = ViewModel.DoNotDisturbViewModel,
                IsVisible = false,
                AutomationId = GetType().Name + "__doNotDisturbView"
            };

            _preferredMethodView = new RowSwitchButtonsView
            {
                ViewModel = ViewModel.PreferredMethodViewModel,
                IsVisible = false,
                AutomationId = GetType().Name + "__preferredMethodView"
            };

            _fromTimeView = new RowTimeView
            {
                ViewModel = ViewModel.FromTimeViewModel,
                IsVisible = false,
                AutomationId = GetType().Name + "__fromTimeView"
            };

            _toTimeView = new RowTimeView
            {
                ViewModel = ViewModel.ToTimeViewModel,
                IsVisible = false,
                AutomationId = GetType().Name + "__toTimeView"
            };

            Subviews.Add(_receiveNotificationView);
            Subviews.Add(_notificationDaysView);
            Subviews.Add(_doNotDisturbView);
            Subviews.Add(_preferredMethodView);
            Subviews.Add(_fromTimeView);
            Subviews.Add(_toTimeView);

            base.Initialize();

            _statusLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                MaxRowsCount = 2,
                AutomationId = GetType().Name + "__statusLabel"
            };

            _statusContentView = new ContentView
            {
                BackgroundColor = Colors.AppColors.AdditionalGray,
                IsVisible = false,
                Content = _statusLabel,
                Padding = DeviceExtensions.OnDevice(10, 15),
            };

            // Shared by the preferred-method label and the receive-notifications row. Thickness is
            // a struct, so each control gets its own copy: left HorizontalPadding, top
            // SectionVerticalPadding, bottom 5.
            var margin = new Thickness(HorizontalPadding, SectionVerticalPadding, 0, 5);

            _preferredMethodLabel = new ExtendedLabel
            {
                Text = NordaTia.Resources.Multilingual.Labels.PreferredMethod,
                Margin = margin,
                IsVisible = false,
                AutomationId = GetType().Name + "__preferredMethodLabel"
            };

            _receiveNotificationLabel = new ExtendedLabel
            {
                Text = NordaTia.Resources.Multilingual.Labels.ReceiveNotificationsOn,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = GetType().Name + "__receiveNotificationLabel"
            };

            // Starts disabled. The IsEnabled and Opacity bindings set in SetBindings then track
            // IsSaveButtonEnabled.
            _saveButton = new ExtendedButton
            {
                Text = Common.Resources.Multilingual.CommonLabels.Save,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets,
                IsEnabled = false,
                AutomationId = GetType().Name + "__saveButton"
            };

            _hintRecognizer = new TapGestureRecognizer();

            // Sits at the right end of the receive-notifications row, with HorizontalPadding to
            // its right. BuildLayout uses the same two sizes to put the triangle under this icon.
            _hintImage = new Image
            {
                WidthRequest = HintIconSize,
                HeightRequest = HintIconSize,
                Source = ImageSource.FromFile("info"),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness
                {
                    Right = HorizontalPadding
                },
                GestureRecognizers = { _hintRecognizer },
                AutomationId = GetType().Name + "__hintImage"
            };

            _receiveNotificationStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Children = { _receiveNotificationLabel, _hintImage },
                Margin = margin
            };

            _triangleImage = new Image
            {
                Aspect = Aspect.AspectFill,
                IsVisible = false,
                Source = ImageSource.FromFile("triangle"),
                AutomationId = GetType().Name + "__triangleImage"
            };

            // Both the label and its frame are InputTransparent, so a tap on the hint passes
            // through to _popupLayout beneath it and closes the popup too.
            _hintLabel = new ExtendedLabel
            {
                Margin = DeviceExtensions.OnDevice(
                    new Thickness(16, 7, 16, 9),
                    new Thickness(24, 10, 24, 14)),
                Text = NordaTia.Resources.Multilingual.Labels.NotificationsHint,
                InputTransparent = true,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                MaxRowsCount = -1,
                AutomationId = GetType().Name + "__hintLabel"
            };

            _hintFrame = new ExtendedFrame
            {
                Content = _hintLabel,
                Padding = 0,
                CornerRadius = DeviceExtensions.OnDevice(12, 16),
                IsVisible = false,
                InputTransparent = true,
                BackgroundColor = Colors.AppColors.DarkGray,
            };

            _popupRecognizer = new TapGestureRecognizer();

            _popupLayout = new BoxView
            {
                Color = Color.Transparent,
                GestureRecognizers = { _popupRecognizer },
                IsVisible = false,
            };

            // The order of these children is their top-to-bottom order on screen, with the status
            // box first.
            _scrollView = new ScrollView
            {
                Content = new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        _statusContentView,
                        _receiveNotificationView,
                        _preferredMethodLabel,
                        _preferredMethodView,
                        _receiveNotificationStack,
                        _notificationDaysView,
                        _doNotDisturbView,
                        _fromTimeView,
                        _toTimeView
                    }
                },
                VerticalOptions = LayoutOptions.StartAndExpand
            };
        }

        /// <summary>
        /// The overlays are added to RootRelativeLayout in z-order: the tap catcher first, then the
        /// hint frame, then the triangle on top.
        /// </summary>
        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = Colors.Background.LightGray,
                VerticalOptions = LayoutOptions.Fill,
                Children = { _scrollView, _saveButton }
            };

            RootRelativeLayout.Children.Add(_popupLayout,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            // Placeholder bounds at the origin. UpdateHintPopup replaces them each time the hint
            // is shown.
            RootRelativeLayout.Children.Add(_hintFrame,
                () => new Rectangle(0, 0, HintFrameWidth, HintFrameHeight));

            // The x value is the left edge of the hint icon (parent width minus right padding
            // minus icon size), plus half the leftover width, which centers the triangle under the
            // icon. With HintIconSize 18 the integer offset is (18 - 16) / 2 = 1. The y value puts
            // the triangle directly above the frame's top edge.
            RootRelativeLayout.Children.Add(_triangleImage,
                Constraint.RelativeToParent(parent =>
                parent.Width - HorizontalPadding - HintIconSize + (HintIconSize - TriangleWidth) / 2),
                Constraint.RelativeToView(_hintFrame, (parent, sibling) => sibling.Bounds.Top - TriangleHeight),
                Constraint.Constant(TriangleWidth),
                Constraint.Constant(TriangleHeight));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _statusLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.StatusLabelStyle);
            _preferredMethodLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.SectionNameLabel);
            _receiveNotificationLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.SectionNameLabel);
            _hintLabel.SetStyle(Common.Resources.AppResources.Styles.HintLabel);
            _saveButton.SetStyle(Buttons.ButtonMain);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // The status box visibility and the label text both come from Status. The converter
            // decides when the box shows.
            _statusContentView.SetBinding(IsVisibleProperty,
                nameof(ViewModel.Status),
                converter: new NotNullVisibilityConverter());

            _statusLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Status));
            _saveButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            _saveButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSaveButtonEnabled));

            // Opacity follows the same flag as IsEnabled, so a disabled button is also dimmed by
            // the converter.
            _saveButton.SetBinding(OpacityProperty,
                nameof(ViewModel.IsSaveButtonEnabled),
                converter: new DisableOpacityConverter());

            _hintRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.ShowHintCommand));
            _popupRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.HidePopupsCommand));
            _preferredMethodLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsPreferredLabelVisible));
            _receiveNotificationStack.SetBinding(IsVisibleProperty, nameof(ViewModel.IsNotificationLabelVisible));
            // These bind the page's own properties to the view model. Changes in the view model
            // then reach OnPropertyChanged below, which is how the page gets scroll and popup
            // requests.
            this.SetBinding(SelectedTimeIndexProperty, nameof(ViewModel.SelectedTimeIndex));
            this.SetBinding(IsHintVisibleProperty, nameof(ViewModel.IsHintVisible));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs after the base handling on every appearance of the page, including after
            // RestoreState has set IsFirstLoad to false.
            ViewModel.PopulateData();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                // Returning here and breaking in the other case both end the method. No further
                // handling follows the switch.
                case nameof(IsHintVisible):
                    UpdateHintPopup();
                    return;
                case nameof(SelectedTimeIndex):
                    UpdateScrollPosition();
                    break;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Measurement and placement happen only when the hint is being shown. Hiding only switches
        /// the three overlay parts off.
        /// </summary>
        void UpdateHintPopup()
        {
            if (IsHintVisible)
            {
                // Measures the text at the frame's inner width (padding is 0 here) with no height
                // limit. The frame therefore grows to fit however many lines the hint wraps to.
                var sizeRequest = _hintLabel.Measure(HintFrameWidth - _hintFrame.Padding.HorizontalThickness, double.MaxValue, MeasureFlags.IncludeMargins);

                // x leaves a TriangleHeight gap at the right edge. For example, a root width of
                // 375 with a frame width of 255 gives 375 - 255 - 4 = 116. y is the bottom of the
                // receive-notifications row plus TriangleHeight, which leaves room for the
                // triangle between the row and the frame. The lambda is re-evaluated on each
                // layout, but the measured height is captured once per show.
                RelativeLayout.SetBoundsConstraint(_hintFrame,
                    BoundsConstraint.FromExpression(
                        () => new Rectangle(
                        RootRelativeLayout.Width - HintFrameWidth - TriangleHeight,
                        GetYRelativeTo(_receiveNotificationStack, RootRelativeLayout) + _receiveNotificationStack.Height + TriangleHeight,
                        HintFrameWidth,
                        sizeRequest.Request.Height),
                        null));

                // Applies the new constraint now, so the frame is already in place when it becomes
                // visible below.
                RootRelativeLayout.ForceLayout();
            }

            _popupLayout.IsVisible = IsHintVisible;
            _hintFrame.IsVisible = IsHintVisible;
            _triangleImage.IsVisible = IsHintVisible;
        }

        /// <summary>
        /// Returns the view's top edge in the coordinates of the given ancestor, taking the scroll
        /// offset of any scroll view in between into account.
        /// </summary>
        double GetYRelativeTo(VisualElement view, Element ancestor)
        {
            // Adds each ancestor's Y until it reaches the ancestor or a parent that is not a
            // VisualElement. Any ScrollView on the way subtracts its ScrollY. For example, a row
            // at Y 40 in a stack at Y 0, in a ScrollView at Y 0 scrolled by 100, gives 40 - 100 =
            // -60, which is above the visible area. If the ancestor is not in the chain, the sum
            // runs to the top of the visual tree.
            var y = view.Y;
            var parent = view.Parent;
            while (parent is VisualElement visual && parent != ancestor)
            {
                y += visual.Y;
                if (visual is ScrollView scroll)
                    y -= scroll.ScrollY;
                parent = parent.Parent;
            }
            return y;
        }

        /// <summary>
        /// The scroll is posted to the main thread, and the returned tasks are discarded rather
        /// than awaited. MakeVisible scrolls only as far as needed to bring the row into view.
        /// </summary>
        void UpdateScrollPosition()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                switch (SelectedTimeIndex)
                {
                    case 1:
                        _ = _scrollView.ScrollToAsync(_fromTimeView, ScrollToPosition.MakeVisible, true);
                        break;

                    case 2:
                        _ = _scrollView.ScrollToAsync(_toTimeView, ScrollToPosition.MakeVisible, true);
                        break;

                    default:
                        _ = _scrollView.ScrollToAsync(0, 0, true);
                        break;
                }
            });
        }
        #endregion
    }
}

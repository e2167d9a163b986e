/*
 * Shows one available shift request, identified by a shift id set by the constructor or by
 * RestoreState. Initialize creates the controls and two shift-info subviews, which BuildLayout,
 * ApplyStyles and AddBindings then use, so it has to run before them. SetContext hands the
 * subviews' view models to the page's view model. AddBindings ties visibility, text and commands
 * to view model properties by name, and RemoveBindings detaches them. Each time the page appears,
 * the view model's data is populated again.
 */
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;

using NordaTia.Converters;
using NordaTia.CustomControls;
using AppResources = NordaTia.Resources.AppResources;
using NordaTia.ViewModels.AvailableShiftDetails;
using NordaTia.Views.AvailableShiftDetails;
using NordaTia.Views.Shared.Shifts;

using Xamarin.Forms;

namespace NordaTia.Pages.AvailableShiftDetails
{
    public class AvailableShiftDetailsPage : BaseNavigationPage<AvailableShiftDetailsViewModel>, IRestorablePage<long>
    {
        #region View references

        /// <summary>
        /// Control fields stay null until Initialize assigns them.
        /// </summary>
        private ExtendedLabel _statusLabel;
        private ExtendedLabel _requestTypeLabel;
        private ExtendedLabel _messageTitleLabel;
        private ExtendedLabel _messageLabel;
        private ExtendedLabel _firstNameLabel;
        private ExtendedLabel _lastNameLabel;
        private ExtendedLabel _myShiftLabel;

        private ShiftInfoView _shiftInfo;
        private AvailableShiftInfoView _shiftInfoWithSwap;

        private ExtendedButton _cancelButton;
        private ExtendedButton _denyButton;
        private ExtendedButton _pickUpButton;

        private RefreshLayout _refreshLayout;

        private StackLayout _requestTypeLayout;
        private Grid _swapGrid;

        private Image _requstTypeImage;
        private Image _swapImage;

        private Frame _messageFrame;

        /// <summary>
        /// Sets the size of both images and the width of the middle swap-grid column, so the swap
        /// icon fits its column exactly.
        /// </summary>
        private readonly int ImageSize = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice(17, 24);

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves ShiftId unset; on the restore path it is supplied later by RestoreState.
        /// </summary>
        public AvailableShiftDetailsPage()
            : base(true)
        { }

        public AvailableShiftDetailsPage(long shiftId)
            : base(true)
        {
            ViewModel.ShiftId = shiftId;
        }

        #endregion

        #region IRestorablePage

        /// <summary>
        /// The only saved state is the shift id. All other content comes back through the view
        /// model when the page appears.
        /// </summary>
        public long SaveState()
        {
            return ViewModel.ShiftId;
        }

        public void RestoreState(long state)
        {
            ViewModel.ShiftId = state;
        }
        #endregion
        #region BasePage

        protected override void Initialize()
        {
            // The subviews are created and added to Subviews before base.Initialize, so they are
            // already in the collection when the base initialization runs.
            _shiftInfo = new ShiftInfoView();
            _shiftInfoWithSwap = new AvailableShiftInfoView();

            Subviews.Add(_shiftInfo);
            Subviews.Add(_shiftInfoWithSwap);

            base.Initialize();

            // Starts hidden with fixed pending text. AddBindings later ties its visibility to the
            // cancel button and its background to the request type.
            _statusLabel = new ExtendedLabel
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = NordaTia.Resources.Multilingual.Labels.PickUpPending,
                AutomationId = GetType().Name + "__statusLabel"
            };

            _requestTypeLabel = new ExtendedLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = GetType().Name + "__requestTypeLabel"
            };

            _firstNameLabel = new ExtendedLabel
            {
                LineBreakMode = LineBreakMode.TailTruncation
            };

            _lastNameLabel = new ExtendedLabel
            {
                LineBreakMode = LineBreakMode.TailTruncation
            };

            _myShiftLabel = new ExtendedLabel
            {
                Text = NordaTia.Resources.Multilingual.Labels.MyShift,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = GetType().Name + "__myShiftLabel"
            };

            // AutomationIds are built from GetType().Name, so a subclass changes the prefix used
            // to find these controls.
            _requstTypeImage = new Image
            {
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                AutomationId = GetType().Name + "__requstTypeImage"
            };

            _swapImage = new Image
            {
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                Source = "swap",
                VerticalOptions = LayoutOptions.Start,
                AutomationId = GetType().Name + "__swapImage"
            };

            // All three buttons start hidden and share FillAndExpand with equal WidthRequest, so
            // whichever are made visible split the bottom row evenly.
            _cancelButton = new ExtendedButton
            {
                Text = Common.Resources.Multilingual.CommonLabels.Cancel,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 100,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                IsVisible = false,
                AutomationId = GetType().Name + "__cancelButton"
            };

            _denyButton = new ExtendedButton
            {
                Text = NordaTia.Resources.Multilingual.Labels.Deny,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 100,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                IsVisible = false,
                AutomationId = GetType().Name + "__denyButton"
            };

            _pickUpButton = new ExtendedButton
            {
                Text = NordaTia.Resources.Multilingual.Labels.PickUp,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 100,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                IsVisible = false,
                AutomationId = GetType().Name + "__pickUpButton"
            };

            // The request-type row (icon plus text) is hidden until the IsOpenOrOfferRequest
            // binding shows it.
            _requestTypeLayout = new StackLayout
            {
                Margin = new Thickness(AppResources.Constants.FramePadding, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    _requstTypeImage,
                    _requestTypeLabel
                },
                IsVisible = false
            };

            // Three columns: names on the left, swap icon in the middle, "my shift" label on the
            // right. With ImageSize 24 on a 300-unit-wide grid and 10 spacing, the middle column
            // is 24 and each star column gets (300 − 24 − 20) / 2 = 128.
            _swapGrid = new Grid
            {
                Margin = new Thickness(AppResources.Constants.FramePadding, 0),
                ColumnSpacing = 10,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        // Equal star weights keep the two outer columns the same width on each
                        // side of the icon.
                        Width = new GridLength(1, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(ImageSize)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                },
                IsVisible = false
            };

            _messageTitleLabel = new ExtendedLabel
            {
                IsVisible = false,
                Margin = new Thickness(AppResources.Constants.FramePadding, 0),
                Text = NordaTia.Resources.Multilingual.Labels.Message,
                AutomationId = GetType().Name + "__messageTitleLabel"
            };

            _messageLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                MaxRowsCount = 0,
                AutomationId = GetType().Name + "__messageLabel"
            };

            // White frame around the message text, hidden until Message makes it visible. Its
            // vertical padding reuses the corner radius value.
            _messageFrame = new Frame
            {
                IsVisible = false,
                Content = _messageLabel,
                BackgroundColor = Color.White,
                HasShadow = false,
                CornerRadius = AppResources.Constants.FrameCornerRadius,
                Padding = new Thickness(AppResources.Constants.FramePadding, AppResources.Constants.FrameCornerRadius)
            };
        }

        /// <summary>
        /// Runs base first, then links the subviews' view models into the page's view model so it
        /// can fill them.
        /// </summary>
        protected override void SetContext()
        {
            base.SetContext();

            ViewModel.ShiftInfo = _shiftInfo.ViewModel;
            ViewModel.ShiftInfoWithSwap = _shiftInfoWithSwap.ViewModel;
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // First and last name stack vertically in column 0, row 0.
            _swapGrid.Children.Add(new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    _firstNameLabel,
                    _lastNameLabel
                }
            }, 0, 0);

            _swapGrid.Children.Add(_swapImage, 1, 0);
            _swapGrid.Children.Add(_myShiftLabel, 2, 0);

            // All scrolling details sit inside the refresh layout, whose refresh command and
            // refreshing state are bound in AddBindings.
            _refreshLayout = new RefreshLayout
            {
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 10,
                    Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 25, Common.Resources.AppResources.Constants.HorizontalPadding, 10),
                    Children =
                    {
                        _requestTypeLayout,
                        _swapGrid,
                        _shiftInfo,
                        _shiftInfoWithSwap,
                        _messageTitleLabel,
                        _messageFrame
                    }
                }
            };

            // The status label and the button row sit outside the refresh layout, as its siblings
            // above and below it.
            Content = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Children =
                {
                    _statusLabel,
                    _refreshLayout,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 1,
                        Children =
                        {
                            _cancelButton,
                            _denyButton,
                            _pickUpButton
                        }
                    }
                }
            };
        }

        protected override void ApplyStyles()
        {
            // Calls base first so these control styles are applied after any base page styles.
            base.ApplyStyles();

            _statusLabel.Style = AppResources.Styles.ShiftDetails.StatusBar;
            _firstNameLabel.SetStyle(AppResources.Styles.NameLabelStyle);
            _lastNameLabel.SetStyle(AppResources.Styles.NameLabelStyle);
            _myShiftLabel.SetStyle(AppResources.Styles.EmployeeLabelStyle);
            _statusLabel.SetStyle(AppResources.Styles.ShiftDetails.StatusBar);
            _requestTypeLabel.SetStyle(AppResources.Styles.NameLabelStyle);
            _messageTitleLabel.SetStyle(AppResources.Styles.ShiftDetails.InfoLabel);
            _messageLabel.SetStyle(AppResources.Styles.Entries.MessageEntryStyle);

            _cancelButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
            _pickUpButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
            // Deny uses the gray button style, so it stands apart from Cancel and Pick Up.
            _denyButton.SetStyle(AppResources.Styles.Buttons.ButtonGray);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // One converter instance drives both message bindings, so the title label and the
            // frame show or hide together.
            var notEmptyConverter = new NotNullVisibilityConverter();

            // The status bar is visible exactly when the cancel button is.
            _statusLabel.SetBinding(IsVisibleProperty, "IsCancelButtonVisible");
            // The bar's color follows the request type through the converter.
            _statusLabel.SetBinding(BackgroundColorProperty, "RequestType", converter: new RequestTypeColorConverter());

            _requstTypeImage.SetBinding(Image.SourceProperty, "RequestImageSource");
            _requestTypeLabel.SetBinding(Label.TextProperty, "RequestTypeText");
            _firstNameLabel.SetBinding(Label.TextProperty, "FirstName");
            _lastNameLabel.SetBinding(Label.TextProperty, "LastName");
            _messageLabel.SetBinding(Label.TextProperty, "Message");

            _messageTitleLabel.SetBinding(IsVisibleProperty, "Message", converter: notEmptyConverter);
            _messageFrame.SetBinding(IsVisibleProperty, "Message", converter: notEmptyConverter);

            _refreshLayout.SetBinding(RefreshLayout.CommandProperty, "RefreshCommand");
            _refreshLayout.SetBinding(RefreshLayout.IsRefreshingProperty, "IsRefreshing");

            // Open/offer requests and swap requests show different header rows, each under its own
            // flag.
            _requestTypeLayout.SetBinding(IsVisibleProperty, "IsOpenOrOfferRequest");
            _swapGrid.SetBinding(IsVisibleProperty, "IsSwapRequest");

            // Each button's visibility and command come from separate view model properties, so
            // the view model decides which actions appear.
            _cancelButton.SetBinding(IsVisibleProperty, "IsCancelButtonVisible");
            _cancelButton.SetBinding(Button.CommandProperty, "CancelCommand");

            _denyButton.SetBinding(IsVisibleProperty, "IsDenyButtonVisible");
            _denyButton.SetBinding(Button.CommandProperty, "DenyCommand");

            _pickUpButton.SetBinding(IsVisibleProperty, "IsPickUpButtonVisible");
            _pickUpButton.SetBinding(Button.CommandProperty, "PickUpCommand");
        }

        /// <summary>
        /// Detaches the bindings control by control and calls base last, the mirror of AddBindings,
        /// which calls base first.
        /// </summary>
        protected override void RemoveBindings()
        {
            _pickUpButton.RemoveBinding(Button.CommandProperty);
            _pickUpButton.RemoveBinding(IsVisibleProperty);

            _denyButton.RemoveBinding(Button.CommandProperty);
            _denyButton.RemoveBinding(IsVisibleProperty);

            _cancelButton.RemoveBinding(Button.CommandProperty);
            _cancelButton.RemoveBinding(IsVisibleProperty);

            _swapGrid.RemoveBinding(IsVisibleProperty);
            _requestTypeLayout.RemoveBinding(IsVisibleProperty);

            _refreshLayout.RemoveBinding(RefreshLayout.IsRefreshingProperty);
            _refreshLayout.RemoveBinding(RefreshLayout.CommandProperty);

            _messageFrame.RemoveBinding(IsVisibleProperty);
            _messageTitleLabel.RemoveBinding(IsVisibleProperty);

            _lastNameLabel.RemoveBinding(Label.TextProperty);
            _firstNameLabel.RemoveBinding(Label.TextProperty);
            _requestTypeLabel.RemoveBinding(Label.TextProperty);

            _requstTypeImage.RemoveBinding(Image.SourceProperty);

            _statusLabel.RemoveBinding(BackgroundColorProperty);
            _statusLabel.RemoveBinding(IsVisibleProperty);

            base.RemoveBindings();
        }
        #endregion

        #region NavigableElement
        /// <summary>
        /// Data is populated after base.OnAppearing on every appearance, not only the first, so
        /// returning to the page reloads it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.PopulateData();
        }
        #endregion
    }
}

/*
 * Shows the details of one shift, with a status bar above them and up to three action buttons
 * below, all driven by ShiftDetailsViewModel. The shift is identified by its id and by the source
 * of the action that opened the page. These two values are set either by the two-argument
 * constructor or by RestoreState, and they are all that SaveState keeps. The embedded
 * ShiftInfoView is registered in Subviews before base initialization, and its view model is handed
 * to the page's view model in SetContext. Pull-to-refresh, the buttons' visibility and commands,
 * and the status label's visibility, text and colour are all bindings to view model properties,
 * added and removed together.
 */
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using NordaTia.Converters;
using NordaTia.CustomControls;
using NordaTia.Enums;
using NordaTia.Models;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.ShiftDetails;
using NordaTia.Views.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.Pages.ShiftDetails
{
    public class ShiftDetailsPage : BaseNavigationPage<ShiftDetailsViewModel>, IRestorablePage<ShiftDetailsPage.PageState>
    {
        private ExtendedLabel _statusLabel;
        private ShiftInfoView _shiftInfo;

        private ExtendedButton _takeBackButton;
        private ExtendedButton _swapButton;
        private ExtendedButton _offerButton;

        private RefreshLayout _refreshLayout;

        public ShiftDetailsPage() : base(true, false, false, true, false)
        {
        }

        /// <summary>
        /// Chaining to the parameterless constructor lets the base setup run before the id and
        /// action source are written to the view model.
        /// </summary>
        public ShiftDetailsPage(long shiftId, MenuActionSource actionSource) : this()
        {
            ViewModel.ShiftId = shiftId;
            ViewModel.ActionSource = actionSource;
        }

        /// <summary>
        /// ActionSource is not declared in PageState itself; it comes from the
        /// BaseActionCallerState base class.
        /// </summary>
        public PageState SaveState() =>
        new PageState
        {
            ActionSource = ViewModel.ActionSource,
            ShiftId = ViewModel.ShiftId
        };


        public void RestoreState(PageState state)
        {
            // Restoring only sets the identifying values. Nothing is loaded here; loading waits
            // for PopulateData in OnAppearing.
            ViewModel.ShiftId = state.ShiftId;
            ViewModel.ActionSource = state.ActionSource;
        }

        protected override void Initialize()
        {
            _shiftInfo = new ShiftInfoView();
            // The info view is added to Subviews before base.Initialize, so the base
            // initialization sees it. The label and buttons created below are not added to
            // Subviews.
            Subviews.Add(_shiftInfo);

            base.Initialize();

            _statusLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                AutomationId = GetType().Name + "__statusLabel"
            };

            _takeBackButton = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = Labels.TakeBack,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                IsVisible = false,
                AutomationId = GetType().Name + "__takeBackButton"
            };

            _swapButton = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = Labels.Swap,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                IsVisible = false,
                AutomationId = GetType().Name + "__swapButton"
            };

            _offerButton = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = Labels.Offer,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                IsVisible = false,
                AutomationId = GetType().Name + "__offerButton"
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            // The label is given a style directly, while the buttons use the SetStyle extension,
            // each with a different button style.
            _statusLabel.Style = AppResources.Styles.ShiftDetails.StatusBar;
            _takeBackButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
            _swapButton.SetStyle(AppResources.Styles.Buttons.ButtonBlue);
            _offerButton.SetStyle(AppResources.Styles.Buttons.ButtonGreen);
        }

        protected override void SetContext()
        {
            base.SetContext();

            // This depends on _shiftInfo having been created in Initialize. It gives the page's
            // view model a reference to the info view's own view model.
            ViewModel.ShiftInfo = _shiftInfo.ViewModel;
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The refreshable area holds only the shift info. The status label and the buttons sit
            // outside it and stay in place during a pull-to-refresh.
            _refreshLayout = new RefreshLayout
            {
                Content = new ContentView
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = DeviceExtensions.OnDevice(12, 18),
                    Content = new StackLayout
                    {
                        Spacing = DeviceExtensions.OnDevice(20),
                        Children = {_shiftInfo}
                    }
                }
            };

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
                            _swapButton,
                            _offerButton,
                            _takeBackButton
                        }
                    }
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ViewModel.PopulateData();
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // Three converters derive the label's visibility, text and background colour from the
            // single Status value.
            _statusLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.Status), BindingMode.Default, new StatusPendingConverter());
            _statusLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Status), BindingMode.Default, new StatusTextConverter());
            _statusLabel.SetBinding(BackgroundColorProperty, nameof(ViewModel.Status), BindingMode.Default, new StatusColorConverter());

            // RefreshLayout is bound through RefreshView's Command and IsRefreshing properties, so
            // the view model both receives the pull gesture and ends the spinner.
            _refreshLayout.SetBinding(RefreshView.CommandProperty, nameof(ViewModel.RefreshCommand));
            _refreshLayout.SetBinding(RefreshView.IsRefreshingProperty, nameof(ViewModel.IsRefreshing));

            // Each button pairs a visibility flag with its own command on the view model.
            _takeBackButton.SetBinding(IsVisibleProperty, nameof(ViewModel.IsTakeBackButtonVisible));
            _takeBackButton.SetBinding(Button.CommandProperty, nameof(ViewModel.TakeBackCommand));

            _swapButton.SetBinding(IsVisibleProperty, nameof(ViewModel.IsSwapButtonVisible));
            _swapButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SwapCommand));

             _offerButton.SetBinding(IsVisibleProperty, nameof(ViewModel.IsOfferButtonVisible));
            _offerButton.SetBinding(Button.CommandProperty, nameof(ViewModel.OfferCommand));
        }

        protected override void RemoveBindings()
        {
            // Unlike AddBindings, the base teardown runs first here, and then the page's own
            // bindings are cleared.
            base.RemoveBindings();

            _statusLabel.RemoveBinding(IsVisibleProperty);
            _statusLabel.RemoveBinding(Label.TextProperty);
            _statusLabel.RemoveBinding(BackgroundColorProperty);

            _refreshLayout.RemoveBinding(RefreshView.CommandProperty);
            _refreshLayout.RemoveBinding(RefreshView.IsRefreshingProperty);

            _takeBackButton.RemoveBinding(IsVisibleProperty);
            _takeBackButton.RemoveBinding(Button.CommandProperty);

            _swapButton.RemoveBinding(Button.CommandProperty);
            _swapButton.RemoveBinding(IsVisibleProperty);

            _offerButton.RemoveBinding(IsVisibleProperty);
            _offerButton.RemoveBinding(Button.CommandProperty);
        }

        /// <summary>
        /// Extends BaseActionCallerState, which supplies ActionSource; the shift id is the only
        /// value added here.
        /// </summary>
        public class PageState : BaseActionCallerState
        {
            public long ShiftId { get; set; }
        }
    }
}

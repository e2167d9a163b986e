/*
 * Builds the top of the time-off tab: a balances header with a tappable info icon, the balances
 * list, a requests header, and a "no requests" row, stacked in that order. Initialize creates
 * every child and keeps references in fields, so it must run before ApplyStyles, AddBindings or
 * RemoveBindings, which all use those fields. AddBindings connects the children to
 * TimeOffTabViewModel for items, expansion state, the hint command and section visibility.
 * RemoveBindings detaches each of those bindings.
 */
using Common.Infrastructure.Converters;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.ViewModels.MyTime.TimeOff;
using Xamarin.Forms;

using APP = NordaTia.Resources.AppResources;
using ML = NordaTia.Resources.Multilingual;

namespace NordaTia.Views.MyTime.TimeOff
{
    public class TimeOffHeaderView : BaseView<TimeOffTabViewModel>
    {
        /// <summary>
        /// Static readonly, so these sizes are computed once for the type and shared by every
        /// instance.
        /// </summary>
        private static readonly int HeaderHeight = DeviceExtensions.DeviceValue(52);
        private static readonly double HorizontalContentPadding = DeviceExtensions.DeviceValue(16);
        private static readonly double VerticalContentPadding = DeviceExtensions.DeviceValue(7);
        private static readonly Thickness HeaderContentPadding = new Thickness(HorizontalContentPadding, VerticalContentPadding);

        private static readonly int HintIconSize = DeviceExtensions.DeviceValue(18);

        private TimeOffBalancesList _timeOffBalanceItemsList;
        private TapGestureRecognizer _hintRecognizer;
        private ExtendedLabel _timeOffBalancesHeaderLabel;
        private ExtendedLabel _timeOffRequestsHeaderLabel;
        private View _timeOffBalancesHeaderLayout;
        private View _timeOffRequestsHeaderLayout;
        private Label _noTimeOffRequestsLabel;
        private ContentView _noTimeOffRequestsLayout;

        public override void Initialize()
        {
            base.Initialize();

            // Held in a field because AddBindings and RemoveBindings attach its ItemsSource and
            // IsExpanded bindings.
            _timeOffBalanceItemsList = new TimeOffBalancesList();

            var layout = new StackLayout {Spacing = 0};

            _timeOffBalancesHeaderLabel = new ExtendedLabel
            {
                Text = ML.Labels.TimeOffBalances,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = HeaderContentPadding
            };

            // The parameter is the info message text; the command itself is bound later to
            // ShowHintCommand, so a tap runs that command with this message.
            _hintRecognizer = new TapGestureRecognizer
            {
                CommandParameter = ML.Labels.TimeOffBalancesInfoMessage
            };

            HintImage = new Image
            {
                WidthRequest = HintIconSize,
                HeightRequest = HintIconSize,
                Source = ImageSource.FromFile("info"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = HeaderContentPadding
            };

            // The recognizer sits on this holder rather than on the image, so its left padding is
            // also part of the tap area.
            var hintImageHolder = new ContentView
            {
                Content = HintImage,
                Padding = new Thickness(8, 0, 0, 0),
                GestureRecognizers =
                {
                    _hintRecognizer
                }
            };

            _timeOffBalancesHeaderLayout = new StackLayout
            {
                HeightRequest = HeaderHeight,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    _timeOffBalancesHeaderLabel,
                    hintImageHolder
                },
                IsVisible = false
            };

            _timeOffRequestsHeaderLabel = new ExtendedLabel
            {
                Text = ML.Labels.TimeOffRequests,
                VerticalOptions = LayoutOptions.End,
                Margin = HeaderContentPadding
            };

            // Has no visibility binding, so the requests header always shows.
            _timeOffRequestsHeaderLayout = new ContentView
            {
                HeightRequest = HeaderHeight,
                Content = _timeOffRequestsHeaderLabel
            };

            _noTimeOffRequestsLabel = new Label
            {
                Text = ML.Labels.NoTimeOffRequests,
                VerticalTextAlignment = TextAlignment.Center
            };

            _noTimeOffRequestsLayout = new ContentView
            {
                IsVisible = false,
                HeightRequest = APP.Constants.RowHeight,
                BackgroundColor = Color.White,
                Content = _noTimeOffRequestsLabel,
                Padding = new Thickness(HorizontalContentPadding, 0)
            };

            // Insertion order fixes the vertical order: balances header, balances rows, requests
            // header, empty-requests row.
            layout.Children.Add(_timeOffBalancesHeaderLayout);
            layout.Children.Add(_timeOffBalanceItemsList);
            layout.Children.Add(_timeOffRequestsHeaderLayout);
            layout.Children.Add(_noTimeOffRequestsLayout);

            Content = layout;
        }

        /// <summary>
        /// Private setter: set once in Initialize and readable from outside the view.
        /// </summary>
        public Image HintImage { get; private set; }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _timeOffBalancesHeaderLabel.SetStyle(APP.Styles.MyTime.TimeOffHeaderLabelStyle);
            _timeOffRequestsHeaderLabel.SetStyle(APP.Styles.MyTime.TimeOffHeaderLabelStyle);
            _noTimeOffRequestsLabel.SetStyle(APP.Styles.MyTime.NoTimeOffRequestsSmallLabelStyle);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _timeOffBalanceItemsList.SetBinding(TimeOffBalancesList.ItemsSourceProperty, nameof(ViewModel.BalanceItems));
            // The list's IsExpanded property defaults to two-way binding, so a "See more" tap
            // updates IsBalancesSectionExpanded.
            _timeOffBalanceItemsList.SetBinding(TimeOffBalancesList.IsExpandedProperty, nameof(ViewModel.IsBalancesSectionExpanded));
            _hintRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.ShowHintCommand));
            _timeOffBalancesHeaderLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.HasTimeOffBalances));
            // The inverse converter shows the "no requests" row only when HasTimeOffRequests is
            // false.
            _noTimeOffRequestsLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.HasTimeOffRequests), converter: new InverseBooleanConverter());
        }

        public override void RemoveBindings()
        {
            base.RemoveBindings();

            // Each removal pairs with one binding from AddBindings, leaving the children detached
            // from the view model.
            _timeOffBalanceItemsList.RemoveBinding(TimeOffBalancesList.ItemsSourceProperty);
            _timeOffBalanceItemsList.RemoveBinding(TimeOffBalancesList.IsExpandedProperty);
            _hintRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _timeOffBalancesHeaderLayout.RemoveBinding(IsVisibleProperty);
            _noTimeOffRequestsLayout.RemoveBinding(IsVisibleProperty);
        }
    }
}

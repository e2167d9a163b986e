/*
 * Shows a message list with an inbox and sent header, an empty-state label and a floating
 * new-message button, all driven by MessageCenterViewModel bindings. Initialize creates the
 * controls, BuildLayout places them in a two-row grid that fills the root relative layout, and
 * SetBindings connects them to the view model. Syncing starts when the page appears, before data
 * is populated, and stops when it disappears. SaveState and RestoreState keep the unread count and
 * which tab is selected.
 */
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MessageCenter;
using NordaTia.Views.MessageCenter;

using To = NordaTia.Resources.Multilingual.Labels;
using Common.UI.Pages;
using Common.UI.Views;
using NordaTia.CustomControls;
using Xamarin.Forms;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;

namespace NordaTia.Pages.MessageCenter
{
    public class MessageCenterPage : BaseDetailPage<MessageCenterViewModel>, IRestorablePage<MessageCenterPage.PageState>
    {
        private HeaderView _headerView;
        private ExtendedListView _listView;
        private ExtendedLabel _noMessagesLabel;
        private FloatingActionButton _floatingButton;


        #region IRestorablePage

        public PageState SaveState()
        {
            return new PageState()
            {
                UnreadMessageCount = ViewModel.UnreadMessageCount,
                IsInboxSelected = ViewModel.IsInboxSelected
            };
        }

        public void RestoreState(PageState state)
        {
            ViewModel.UnreadMessageCount = state.UnreadMessageCount;
            // The tab choice is restored through SetInboxSelected rather than a property setter,
            // while the unread count is assigned directly.
            ViewModel.SetInboxSelected(state.IsInboxSelected);
        }

        #endregion

        #region BasePage

        protected override void Initialize()
        {
            // Starts with a zero height request, and is registered in Subviews before
            // base.Initialize, unlike the list, button and label created afterwards.
            _headerView = new HeaderView()
            {
                HeightRequest = 0
            };
            Subviews.Add(_headerView);

            base.Initialize();

            // Cells are recycled and every row has the one fixed height from the app constants
            // because HasUnevenRows is false; pull-to-refresh is switched on here and driven by
            // the IsRefreshing and RefreshCommand bindings.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement, false)
            {
                ItemTemplate = new ItemTemplateSelector(),
                RowHeight = NordaTia.Resources.AppResources.Constants.RowHeight,
                HasUnevenRows = false,
                IsPullToRefreshEnabled = true,
                Footer = NordaTia.Resources.AppResources.SafeAreaResources.ListFooterView
            };

            _floatingButton = new FloatingActionButton
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Source = Xamarin.Forms.ImageSource.FromFile("add")
            };

            // Stays hidden until IsNoMessagesVisible becomes true; its top margin is 57 passed
            // through DeviceValue.
            _noMessagesLabel = new ExtendedLabel()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                Text = To.NoMessages,
                IsVisible = false,
                Margin = new Thickness(0, 57.DeviceValue(), 0, 0),
                BackgroundColor = Color.Orange
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Grid layoutGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
            };
            // Row 0 sizes to the header and row 1 takes the rest; the list, empty label and button
            // all share row 1, and later children draw above earlier ones, so the End-aligned
            // button floats over the list in its bottom-right corner.
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            layoutGrid.Children.Add(_headerView, 0, 0);
            layoutGrid.Children.Add(_listView, 0, 1);
            layoutGrid.Children.Add(_noMessagesLabel, 0, 1);
            layoutGrid.Children.Add(_floatingButton, 0, 1);

            // No x or y constraint is given, so the grid sits at the layout's origin and takes the
            // parent's full width and height.
            RootRelativeLayout.Children.Add(layoutGrid, yConstraint: null, widthConstraint:
                Constraint.RelativeToParent(layout => layout.Width), heightConstraint:
                Constraint.RelativeToParent(layout => layout.Height));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _noMessagesLabel.SetStyle(AppResources.Styles.NoEmployeeLabelStyle);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _headerView.SetBinding(HeaderView.UnreadMessageCountProperty, nameof(ViewModel.UnreadMessageCount));
            // TwoWay, so switching tabs in the header writes IsInboxSelected back to the view
            // model.
            _headerView.SetBinding(HeaderView.IsInboxSelectedProperty, nameof(ViewModel.IsInboxSelected), BindingMode.TwoWay);
            // The header and the floating button share IsSentEnabled; when it is false, both the
            // tab header and the new-message button are hidden.
            _headerView.SetBinding(IsVisibleProperty, nameof(ViewModel.IsSentEnabled));

            _floatingButton.SetBinding(IsVisibleProperty, nameof(ViewModel.IsSentEnabled));
            _floatingButton.SetBinding(FloatingActionButton.CommandProperty, nameof(ViewModel.NewMessageCommand));

            _listView.SetBinding(ListView.ItemsSourceProperty, nameof(ViewModel.Items));
            _listView.SetBinding(ExtendedListView.ScrolledIndexPathProperty, nameof(ViewModel.ScrolledIndexPath));
            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(ViewModel.IsRefreshing));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(ViewModel.RefreshCommand));
            _noMessagesLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsNoMessagesVisible));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // StartSync runs before PopulateData; OnDisappearing stops syncing before calling the
            // base handler, the reverse of this order.
            ViewModel.StartSync();
            ViewModel.PopulateData();
        }

        protected override void OnDisappearing()
        {
            ViewModel.StopSync();

            base.OnDisappearing();
        }

        #endregion

        #region Heap

        /// <summary>
        /// Holds only the counter and the tab choice; the list items are not saved here.
        /// </summary>
        public class PageState
        {
            public long UnreadMessageCount { get; set; }
            public bool IsInboxSelected { get; set; }
        }

        #endregion


    }
}

/*
 * Shows the time-off tab: a pull-to-refresh list of time-off items under a header, an empty-state
 * message when there is no data, and a floating add button in the lower right corner, all bound to
 * a TimeOffTabViewModel. Initialize creates the controls before calling base.Initialize, and
 * BuildLayout stacks them in a RelativeLayout. AddBindings and RemoveBindings attach and detach
 * the same seven bindings. Through IRestorablePage the view saves and restores one piece of
 * view-model state: whether the balances section is expanded.
 */
using Common.Infrastructure.Converters;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyTime.TimeOff;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.TimeOff
{
    public class TimeOffTabView : BaseView<TimeOffTabViewModel>, IRestorablePage<TimeOffTabView.State>
    {
        /// <summary>
        /// Snapshot returned by SaveState and read back by RestoreState. It holds only the
        /// balances-section flag, so no other view-model value is carried over.
        /// </summary>
        public class State
        {
            public bool IsBalancesSectionExpanded { get; set; }
        }

        /// <summary>
        /// Device-scaled top and bottom padding around the empty-state message.
        /// </summary>
        private static readonly int NoTimeOffRequestsVerticalPadding = DeviceExtensions.DeviceValue(57);

        private ExtendedListView _listView;
        private TimeOffHeaderView _timeOffHeaderView;
        private Label _noTimeOffsLabel;
        private ContentView _noTimeOffsLayout;
        private CustomControls.FloatingActionButton _addButton;

        /// <summary>
        /// Exposes the header's hint image for other code to position against. It is only usable
        /// after Initialize has created the header.
        /// </summary>
        public View HintPopupAnchor => _timeOffHeaderView.HintImage;

        public override void Initialize()
        {
            // Starts hidden and becomes visible through the IsListVisible binding. It is
            // registered as a subview and also serves as the list header.
            _timeOffHeaderView = new TimeOffHeaderView {IsVisible = false};
            Subviews.Add(_timeOffHeaderView);

            // Rows are recycled and all share Constants.RowHeight, since uneven rows are turned
            // off. Selection is disabled, and the 60-unit BoxView footer leaves blank space after
            // the last row.
            _listView = new ExtendedListView(ListViewCachingStrategy.RecycleElement)
            {
                Header = _timeOffHeaderView,
                RowHeight = Constants.RowHeight,
                IsPullToRefreshEnabled = true,
                HasUnevenRows = false,
                VerticalOptions = LayoutOptions.Fill,
                ItemTemplate = new DataTemplate(typeof(TimeOffItemCell)),
                SelectionMode = ListViewSelectionMode.None,
                Footer = new BoxView { HeightRequest = 60 },
                IsScrollTopOnReload = true
            };
            _noTimeOffsLabel = new Label {HorizontalTextAlignment = TextAlignment.Center, Text = Labels.NoTimeOffRequests};
            _noTimeOffsLayout = new ContentView
            {
                IsVisible = false,
                Padding =new Thickness(0, NoTimeOffRequestsVerticalPadding),
                BackgroundColor = Color.White,
                Content = _noTimeOffsLabel
            };

            _addButton = new CustomControls.FloatingActionButton
            {
                Source = ImageSource.FromFile("add")
            };

            base.Initialize();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // Children are added in z-order: first the empty-state view, then the list over it at
            // the same full size, then the add button on top. The button is a square whose side is
            // twice FloatingActionButton.Size, and its left and top edges sit that same distance
            // in from the list's right and bottom, so its corner meets the list's corner. For
            // example, with a 400 by 700 list at the origin and a Size of 28, the button spans x
            // 344 to 400 and y 644 to 700.
            Content = new RelativeLayout
            {
                BackgroundColor = Colors.Background.LightGray,
                Children =
                {
                    {_noTimeOffsLayout, null, null, Constraint.RelativeToParent(layout => layout.Width), Constraint.RelativeToParent(layout => layout.Height)},
                    {_listView, null, null, Constraint.RelativeToParent(layout => layout.Width), Constraint.RelativeToParent(layout => layout.Height)},
                    {
                        _addButton, Constraint.RelativeToView(_listView, (p, v) => v.Bounds.Right - 2 * CustomControls.FloatingActionButton.Size),
                        Constraint.RelativeToView(_listView, (p, v) => v.Bounds.Bottom - 2 * CustomControls.FloatingActionButton.Size), Constraint.Constant(2 * CustomControls.FloatingActionButton.Size),
                        Constraint.Constant(2 * CustomControls.FloatingActionButton.Size)
                    }
                }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
            _noTimeOffsLabel.SetStyle(Styles.MyTime.NoTimeOffRequestsMainLabelStyle);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _listView.SetBinding(ListView.ItemsSourceProperty, nameof(TimeOffTabViewModel.TimeOffItems));
            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(TimeOffTabViewModel.IsRefreshing));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(TimeOffTabViewModel.RefreshCommand));
            _timeOffHeaderView.SetBinding(IsVisibleProperty, nameof(TimeOffTabViewModel.IsListVisible));
            // The empty-state message shows exactly when HasData is false, through
            // InverseBooleanConverter.
            _noTimeOffsLayout.SetBinding(IsVisibleProperty, nameof(TimeOffTabViewModel.HasData), converter: new InverseBooleanConverter());
            _addButton.SetBinding(CustomControls.FloatingActionButton.CommandProperty, nameof(TimeOffTabViewModel.ChooseActionCommand));
            // Ties the list's scrolled position to TimeOffScrollPosition on the view model.
            _listView.SetBinding(ExtendedListView.ScrolledIndexPathProperty, nameof(TimeOffTabViewModel.TimeOffScrollPosition));
        }

        /// <summary>
        /// After the base removal, removes each of the seven bindings set in AddBindings, one for
        /// one.
        /// </summary>
        public override void RemoveBindings()
        {
            base.RemoveBindings();
            _listView.RemoveBinding(ListView.ItemsSourceProperty);
            _listView.RemoveBinding(ListView.IsRefreshingProperty);
            _listView.RemoveBinding(ListView.RefreshCommandProperty);
            _timeOffHeaderView.RemoveBinding(IsVisibleProperty);
            _noTimeOffsLayout.RemoveBinding(IsVisibleProperty);
            _addButton.RemoveBinding(CustomControls.FloatingActionButton.CommandProperty);
            _listView.RemoveBinding(ExtendedListView.ScrolledIndexPathProperty);
        }

        public State SaveState()
        {
            // Reads the current expansion flag from ViewModel, so a view model must be attached
            // when the state is saved.
            return new State {IsBalancesSectionExpanded = ViewModel.IsBalancesSectionExpanded};
        }

        public void RestoreState(State state)
        {
            // Writes the saved flag back to the view model. The state passed in must not be null,
            // because its property is read directly.
            ViewModel.IsBalancesSectionExpanded = state.IsBalancesSectionExpanded;
        }
    }
}

/*
 * Shows the shifts available for a chosen date range. A date range picker and an optional location
 * line form a header, a pull-to-refresh shift list fills the space below it, and a gray footer at
 * the bottom shows when the data was last refreshed. Controls are created in Initialize, placed in
 * BuildLayout, styled in ApplyStyles and bound to the view model in SetBindings. SetContext hands
 * the date range view's own view model to the page view model and starts it on today, with
 * PopulateData as the callback. OnAppearing also calls PopulateData each time the page shows, and
 * only the current date is kept across a page restore.
 */
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.AvailableShifts;
using NordaTia.Views.AvailableShifts;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using StyleExtensions = Common.UI.Extensions.StyleExtensions;

namespace NordaTia.Pages.AvailableShifts
{
    public class AvailableShiftsPage : BaseDetailPage<AvailableShiftsViewModel>, IRestorablePage<AvailableShiftsPage.State>
    {
        #region Constants

        /// <summary>
        /// Base footer height; half of the bottom safe-area inset is added to it in _footerSize.
        /// </summary>
        private const int FooterDefaultSize = 30;

        #endregion

        #region Fields

        private DateRangeView _dateRangeView;
        private ShiftListView _listView;
        private ExtendedLabel _noShiftsLabel;
        private ExtendedLabel _refreshedAtLabel;
        private ExtendedLabel _locationLabel;

        private ContentView _locationContentView;
        private StackLayout _headerLayout;

        /// <summary>
        /// Recomputed on every read. For example, a bottom inset of 34 gives 30 + 17 = 47. The list
        /// height and the footer position in BuildLayout both use this value, so the list ends
        /// where the footer starts.
        /// </summary>
        private double _footerSize => FooterDefaultSize + SafeArea.Bottom / 2;

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Captures only the date the range view is showing; the list items are not part of the
        /// saved state.
        /// </summary>
        public State SaveState()
        {
            return new State()
            {
                CurrentDate = ViewModel.DateRangeViewModel.CurrentDate
            };
        }

        /// <summary>
        /// Restores through the date range view model, the same way SetContext sets it to today.
        /// </summary>
        public void RestoreState(State state)
        {
            // Needs DateRangeViewModel to be assigned already, which in this page only SetContext
            // does; the saved date then takes the place of today as the starting date.
            ViewModel.DateRangeViewModel.Initialize(state.CurrentDate, ViewModel.PopulateData);
        }

        #endregion

        #region Methods

        protected override void Initialize()
        {
            // Created before base.Initialize so it is already in Subviews when the base
            // initialization runs; none of the controls created after the base call are added to
            // Subviews.
            _dateRangeView = new DateRangeView
            {
                Padding = new Thickness(0, 0, 0, 10),
                AutomationId = GetType().Name + "__dateRangeView"
            };

            Subviews.Add(_dateRangeView);

            base.Initialize();

            // Starts hidden; its visibility is then driven by the Items binding set up in
            // SetBindings.
            _noShiftsLabel = new ExtendedLabel
            {
                Text = NordaTia.Resources.Multilingual.Labels.NoAvailableShifts,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                AutomationId = GetType().Name + "__noShiftsLabel"
            };

            // Pull-to-refresh is switched on here, while the refreshing flag and the command it
            // runs come from bindings in SetBindings.
            _listView = new ShiftListView
            {
                ItemTemplate = new TemplateSelector(),
                GroupHeaderTemplate = new ShiftListView.ShiftGroupDataTemplateSelector(),
                IsPullToRefreshEnabled = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = GetType().Name + "__listView"
            };

            _refreshedAtLabel = new ExtendedLabel
            {
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness { Top = 10 },
                AutomationId = GetType().Name + "__refreshedAtLabel"
            };

            _locationLabel = new ExtendedLabel
            {
                AutomationId = GetType().Name + "__locationLabel"
            };

            // Hidden by default, so the header holds only the date range view until the
            // IsLocationHeaderVisible binding shows it.
            _locationContentView = new ContentView
            {
                Content = _locationLabel,
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                IsVisible = false
            };

            // Header stack whose measured height positions both the list and the empty-state label
            // in BuildLayout.
            _headerLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10),
                Children =
                {
                    _dateRangeView,
                    _locationContentView
                }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Only the width is constrained, so the header spans the full page width.
            RootRelativeLayout.Children.Add(
                _headerLayout,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

            // The empty-state label sits 40 units below the header's bottom edge, so it moves down
            // when the location line appears.
            RootRelativeLayout.Children.Add(
                _noShiftsLabel, 
                null,
                Constraint.RelativeToView(_headerLayout, (parent, subling) => subling.Bounds.Bottom + 40), 
                Constraint.RelativeToParent(parent => parent.Width));

            // The list starts at the header's height and takes what remains above the footer. With
            // a page 800 high, a header 120 high and a 47 footer, it runs from y 120 to 753 with a
            // height of 633.
            RootRelativeLayout.Children.Add(
                _listView, 
                null,
                Constraint.RelativeToView(_headerLayout, (parent, sibling) => sibling.Height),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToView(_headerLayout, (parent, sibling) => parent.Height - sibling.Height - _footerSize));

            // The footer is pinned to the bottom edge: its top is the page height minus
            // _footerSize and it is _footerSize tall, filling the space the list leaves free.
            RootRelativeLayout.Children.Add(
                new ContentView()
                {
                    BackgroundColor = NordaTia.Resources.AppResources.Colors.AppColors.AdditionalGray,
                    Padding = new Thickness
                    {
                        Right = Common.Resources.AppResources.Constants.HorizontalPadding
                    },
                    Content = _refreshedAtLabel
                },
                null,
                Constraint.RelativeToParent(parent => parent.Height - _footerSize),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.Constant(_footerSize));
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            // Runs after base.ApplyStyles, so these label styles are set last.
            _refreshedAtLabel.SetStyle(NordaTia.Resources.AppResources.Styles.RefreshAtLabelStyle);
            _noShiftsLabel.SetStyle(NordaTia.Resources.AppResources.Styles.NoEmployeeLabelStyle);
            _locationLabel.SetStyle(NordaTia.Resources.AppResources.Styles.LocationLabelStyle);
        }

        protected override void SetContext()
        {
            base.SetContext();

            // The page view model gets the same instance the date range view owns, so both share
            // one date state; RestoreState depends on this assignment.
            ViewModel.DateRangeViewModel = _dateRangeView.ViewModel;
            // PopulateData is handed to the date range view model as its callback, together with
            // today as the start date.
            ViewModel.DateRangeViewModel.Initialize(System.DateTime.Today, ViewModel.PopulateData);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _locationContentView.SetBinding(IsVisibleProperty, nameof(ViewModel.IsLocationHeaderVisible));
            _locationLabel.SetBinding(Label.TextProperty, nameof(ViewModel.LocationName));

            _listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Items));
            // Visibility comes from Items through IsEmptyConverter with NotNull set, not from a
            // separate flag on the view model.
            _noShiftsLabel.SetBinding(
                IsVisibleProperty,
                nameof(ViewModel.Items),
                converter: new IsEmptyConverter
                {
                    NotNull = true
                });

            _listView.SetBinding(ListView.IsRefreshingProperty, nameof(ViewModel.IsRefreshing));
            _listView.SetBinding(ListView.RefreshCommandProperty, nameof(ViewModel.RefreshCommand));

            _refreshedAtLabel.SetBinding(Label.TextProperty, nameof(ViewModel.RefreshedAtTime));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Data is loaded again on every appearance, not only after SetContext.
            ViewModel.PopulateData();
        }

        #endregion

        #region Inner Types

        public class State
        {
            public System.DateTime CurrentDate { get; set; }
        }

        #endregion
    }
}

/*
 * Builds a location picker page with a title, a search bar, a location list that loads more items
 * as it scrolls, and a label shown when nothing matches. Controls are created in Initialize, laid
 * out differently for phone and tablet, styled, and then bound to SelectLocationViewModel while
 * the page is visible. Each appearance wires the tap handler and asks the view model to populate
 * data, and taps go to the view model's TapCommand. Only the first-load flag is saved and restored
 * when the page is restored.
 */
using Common.Enums;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.SelectLocation;
using Common.UI.Views.HostName.SelectLocation;
using Xamarin.Forms;

namespace Common.UI.Pages.SelectLocation
{
    public class SelectLocationPage : BasePage<SelectLocationViewModel>, IRestorablePage<bool>
    {
        private const int _navigationBarHeightTablet = 66;
        private const int _locationSearchBarHeightTabletIOS = 60;
        private const int _locationSearchBarHeightTabletAndroid = 44;
        /// <summary>
        /// These are the widths of the tablet navigation bar's three slots as fractions of its
        /// width, and they sum to 1.
        /// </summary>
        private readonly double[] _navigationBarProportions = { 0.4, 0.2, 0.4 };

        private ExtendedLabel _titleLabel;
        private ExtendedLabel _noResultsFoundLabel;
        private ExtendedSearchBar _searchBar;
        private ExtendedListView _locationListView;

        public SelectLocationPage() : base(true, false, false, true, false)
        {
        }

        /// <summary>
        /// ViewModel must already exist once the base constructor returns, because the flag is
        /// written straight onto it.
        /// </summary>
        public SelectLocationPage(bool firstLoad) : base(true, false, false, true, false)
        {
            ViewModel.IsFirstLoad = firstLoad;
        }

        /// <summary>
        /// The page's restorable state is only the first-load flag.
        /// </summary>
        public bool SaveState()
        {
            return ViewModel.IsFirstLoad;
        }

        public void RestoreState(bool state)
        {
            ViewModel.IsFirstLoad = state;
        }

        public override void Dispose()
        {
            _locationListView.Dispose();
            base.Dispose();
        }

        #region Override

        protected override void Initialize()
        {
            // The later overrides here dereference these fields, so the fields have to be created
            // before those overrides run.
            _titleLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
            };

            _searchBar = new ExtendedSearchBar();

            _noResultsFoundLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = CommonLabels.NoResultsFound,
                IsVisible = false
            };

            // The list asks for more items through LoadMoreItemsCommand, with LoadMoreItemIndex
            // set to 10. The command is built from the ViewModel present at this point, so
            // ViewModel must be set before this line.
            _locationListView = new ExtendedListView(ListViewCachingStrategy.RecycleElement, true)
            {
                ItemTemplate = new DataTemplate(typeof(SelectLocationCell)),
                LoadMoreItemIndex = 10,
                LoadMoreItemsCommand = new Command(ViewModel.LoadLocationItems)
            };

            base.Initialize();
            // Only the second device branch gets an action. That is the same branch BuildLayout
            // uses for the tablet layout, so only there is the navigation bar height changed to
            // 66.
            DeviceExtensions.OnDevice(null, () =>
            {
                NavigationBar.InvalidateHeight(_navigationBarHeightTablet);
            });
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            DeviceExtensions.OnDevice(AddLayoutForPhone, BuildLayoutForTablet);
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _titleLabel.SetStyle(AppResources.Styles.LocationPageTitleLabel);
            _searchBar.SetStyle(AppResources.Styles.SearchBar);
            _noResultsFoundLabel.SetStyle(AppResources.Styles.SelectItemLabel);
        }

        protected override void SetContext()
        {
            base.SetContext();

            // The search bar is given the page's context directly so its bindings resolve against
            // the view model.
            _searchBar.BindingContext = BindingContext;
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            _titleLabel.SetBinding(Label.TextProperty, nameof(ViewModel.PageTitle));
            _searchBar.SetBinding(ExtendedSearchBar.ShowCancelButtonProperty, nameof(ViewModel.ShowCancelButton));
            _searchBar.SetBinding(ExtendedSearchBar.CancelCommandProperty, nameof(ViewModel.CancelCommand));
            // The binding is two-way, so typed text flows back into SearchText and changes to
            // SearchText appear in the bar.
            _searchBar.SetBinding(SearchBar.TextProperty, nameof(ViewModel.SearchText), BindingMode.TwoWay);
            _noResultsFoundLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsNoResultsFoundVisible));
            _locationListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.Locations));
            _locationListView.SetBinding(ExtendedListView.CanLoadMoreItemsProperty, nameof(ViewModel.CanLoadMoreItems));
            // Ties the list's scroll position to CurrentIndexPath.
            _locationListView.SetBinding(ExtendedListView.ScrolledIndexPathProperty, nameof(ViewModel.CurrentIndexPath));
        }

        protected override void RemoveBindings()
        {
            // Bindings are removed in the reverse order of AddBindings, and then the base removes
            // its own.
            _locationListView.RemoveBinding(ExtendedListView.ScrolledIndexPathProperty);
            _locationListView.RemoveBinding(ExtendedListView.CanLoadMoreItemsProperty);
            _locationListView.RemoveBinding(ItemsView<Cell>.ItemsSourceProperty);
            _noResultsFoundLabel.RemoveBinding(IsVisibleProperty);
            _searchBar.RemoveBinding(SearchBar.TextProperty);
            _searchBar.RemoveBinding(ExtendedSearchBar.CancelCommandProperty);
            _searchBar.RemoveBinding(ExtendedSearchBar.ShowCancelButtonProperty);
            _titleLabel.RemoveBinding(Label.TextProperty);
            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is added here and removed in OnDisappearing, so repeated appearances
            // never attach it twice. Data is populated again on each appearance.
            _locationListView.ItemTapped += ItemTappedHandler;
            ViewModel.PopulateData();
        }

        protected override void OnDisappearing()
        {
            _locationListView.ItemTapped -= ItemTappedHandler;
            base.OnDisappearing();
        }
        #endregion

        #region Privat Methods

        private void ItemTappedHandler(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // The tapped item is passed as the command parameter, and a null TapCommand means taps
            // do nothing.
            ViewModel.TapCommand?.Execute(e.Item);
        }

        private void AddLayoutForPhone()
        {
            NavigationBar.AddItems(null, _titleLabel, null);
            // On phone the search bar spans the full root width at the navigation bar's height.
            RootRelativeLayout.Children.Add(_searchBar,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.Constant(NavigationBar.NavigationBarHeight));

            RootRelativeLayout.Children.Add(_noResultsFoundLabel,
                yConstraint: Constraint.RelativeToView(_searchBar, (parent, subling) => subling.Bounds.Bottom + AppResources.Constants.NoResultFoundPaddingTop),
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

            // The list starts at the search bar's bottom and fills the rest of the parent. For
            // example, a parent height of 800 with the bar at Y 0 and height 44 places the list at
            // 44 with a height of 756.
            RootRelativeLayout.Children.Add(_locationListView,
                yConstraint: Constraint.RelativeToView(_searchBar, (parent, subview) => subview.Y + subview.Height),
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToView(_searchBar, (parent, subview) => parent.Height - (subview.Y + subview.Height)));
        }

        private void BuildLayoutForTablet()
        {
            NavigationBar.InvalidateProportions(_navigationBarProportions[0], _navigationBarProportions[1], _navigationBarProportions[2]);
            // On tablet the search bar sits in the navigation bar's third slot, so the root layout
            // holds only the label and the list.
            NavigationBar.AddItems(null, _titleLabel, _searchBar);
            _searchBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The height comes from DeviceExtensions.OnPlatform, which chooses among 60, 44 and 0.
            _searchBar.HeightRequest = DeviceExtensions.OnPlatform(_locationSearchBarHeightTabletIOS, _locationSearchBarHeightTabletAndroid, 0);

            RootRelativeLayout.Children.Add(_noResultsFoundLabel,
                yConstraint: Constraint.RelativeToParent(parent => AppResources.Constants.NoResultFoundPaddingTop),
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

            // Because the search bar is in the navigation bar, the list takes the whole parent
            // size.
            RootRelativeLayout.Children.Add(_locationListView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
        }

        #endregion
    }
}

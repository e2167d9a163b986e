/*
 * Shows a searchable, grouped country list whose selection is two-way bound to
 * CountrySelectionViewModel, with a Done button that runs its SaveCommand. Search text and the
 * filtered groups come from the view model. The page scrolls to each new selection and, on iOS,
 * unfocuses the search bar when a row is tapped. Only the selected country name survives a page
 * restore, arriving through RestoreState or the constructor argument. List handlers are attached
 * on each appearance and detached on disappearance.
 */
using System;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels.ContactInformation;
using NordaTia.Views.ContactInformation;
using Xamarin.Forms;
using static Common.Resources.Multilingual.CommonLabels;
using static Common.UI.Extensions.StyleExtensions;
using static NordaTia.Resources.AppResources.Styles.Buttons;

namespace NordaTia.Pages.ContactInformation
{
    public class CountrySelectionPage : BaseNavigationPage<CountrySelectionViewModel>, IRestorablePage<string>
    {
        private ExtendedSearchBar _searchBar;
        private ExtendedListView _countriesList;
        private ExtendedButton _doneButton;

        #region IRestorablePage Implementation

        /// <summary>
        /// Only the name is kept; search text and scroll position are not part of the restored
        /// state.
        /// </summary>
        public string SaveState() => ViewModel.SelectedCountryName;

        public void RestoreState(string state)
        {
            ViewModel.SelectedCountryName = state;
        }

        #endregion

        #region Ctor

        /// <summary>
        /// For restore, where RestoreState supplies the selected country.
        /// </summary>
        public CountrySelectionPage()
            : base(true)
        {
        }

        public CountrySelectionPage(string selectedCountryName)
            : base(true)
        {
            // Assigned after the base constructor has run, so the view model already exists here.
            ViewModel.SelectedCountryName = selectedCountryName;
        }


        #endregion

        #region BaseView

        protected override void Initialize()
        {
            base.Initialize();

            _searchBar = new ExtendedSearchBar();
            // Cells are recycled for the first platform argument and retained for the other two.
            // Groups use the selector, so untitled groups show no visible header.
            _countriesList = new ExtendedListView(DeviceExtensions.OnPlatform(ListViewCachingStrategy.RecycleElement, ListViewCachingStrategy.RetainElement, ListViewCachingStrategy.RetainElement))
            {
                BackgroundColor = Color.White,
                ItemTemplate = new DataTemplate(typeof(CountryItemCell)),
                IsGroupingEnabled = true,
                GroupHeaderTemplate = new CountryGroupHeaderTemplateSelector()
            };
            AutomationProperties.SetIsInAccessibleTree(_countriesList, false);
            // Command is assigned directly rather than bound, so the button keeps the SaveCommand
            // instance that exists when Initialize runs.
            _doneButton = new ExtendedButton
            {
                Text = Done,
                Command = ViewModel.SaveCommand
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    _searchBar,
                    _countriesList,
                    _doneButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _doneButton.SetStyle(ButtonMain);
            _searchBar.SetStyle(NordaTia.Resources.AppResources.Styles.SearchBarStyle);

            if (global::Xamarin.Forms.Device.RuntimePlatform == global::Xamarin.Forms.Device.iOS)
            {
                // On iOS, when the device OS version is not compatible with version 11 as judged
                // by IsVersionCompatible, the search bar font size is set to 20.
                if (!Core.Models.Version.Parse(DependencyService.Get<IDeviceInfoService>().GetDeviceOSVersion()).IsVersionCompatible(Core.Models.Version.Parse("11")))
                {
                    _searchBar.FontSize = 20;
                }
            }
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _searchBar.SetBinding(SearchBar.TextProperty, nameof(ViewModel.SearchText));
            _countriesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ViewModel.FilteredItemGroups));
            // TwoWay, so tapping a row updates SelectedItem, and a SelectedItem set in the view
            // model is reflected in the list.
            _countriesList.SetBinding(ListView.SelectedItemProperty, nameof(ViewModel.SelectedItem), mode: BindingMode.TwoWay);
        }

        #endregion

        #region Lifecycle

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribed on every appearance and removed in OnDisappearing behind the same iOS
            // check, so handlers do not pile up.
            _countriesList.ItemSelected += OnItemSelected;

            if (global::Xamarin.Forms.Device.RuntimePlatform == global::Xamarin.Forms.Device.iOS)
            {
                _countriesList.ItemTapped += OnItemTapped;
            }

            // Called after the handlers are attached.
            ViewModel.PopulateData();
        }

        protected override void OnDisappearing()
        {
            if (global::Xamarin.Forms.Device.RuntimePlatform == global::Xamarin.Forms.Device.iOS)
            {
                _countriesList.ItemTapped -= OnItemTapped;
            }

            _countriesList.ItemSelected -= OnItemSelected;
            base.OnDisappearing();
        }

        #endregion

        #region Events

        private void OnItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Centers the view model's current SelectedItem, with animation, after each selection
            // change.
            _countriesList.ScrollTo(ViewModel.SelectedItem, ScrollToPosition.Center, true);
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs args)
        {
            // Tapping a row on iOS drops search bar focus, which closes the keyboard.
            _searchBar.Unfocus();
        }

        #endregion
    }
}

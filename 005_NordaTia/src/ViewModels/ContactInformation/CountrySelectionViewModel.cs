/*
 * Lists the countries for the phone number field, filtered by a search box and grouped by first
 * letter. A fixed set of pinned countries appears in an untitled group at the top.
 * PopulateDataAsync loads the countries sorted by name and marks the one matching
 * SelectedCountryName, which the caller sets before loading. Save writes the chosen country into
 * ProfileService.SelectedCountryModel, where the contact information page picks it up the next
 * time it populates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.UI.ViewModels;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Profile;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.ViewModels.ContactInformation
{
    [AnalyticsPage("PhoneCountry")]
    public class CountrySelectionViewModel : BaseNavigationPageViewModel
    {
        /// <summary>
        /// The order of this array sets the order of the pinned group.
        /// </summary>
        private readonly string[] PinnedCountries = { "United States", "Australia", "Canada" };

        private string _searchText;

        public string SelectedCountryName { get; set; }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    OnPropertyChanged(nameof(FilteredItemGroups));
                }
            }
        }

        public IList<CountryGroupViewModel> FilteredItemGroups
        {
            get
            {
                var filteredItems = FilteredItems;
                // Pinned countries are left out of the letter groups, so each pinned country
                // appears only once. Items is already sorted by name, so the letter groups come
                // out in alphabetical order.
                var groups = filteredItems
                    .Where(item => !item.IsPinned)
                    .GroupBy(item => char.ToUpper(item.Name.First()))
                    .Select(group => new CountryGroupViewModel(group.Key.ToString(), group)).ToList();
                var pinnedItems = PinnedCountries.SelectMany(name => filteredItems.Where(item => item.IsPinned && item.Name == name));
                // The pinned group is only added when the filter leaves at least one pinned
                // country. Its null title sets it apart from the letter groups.
                if (pinnedItems.Any())
                {
                    groups.Insert(0, new CountryGroupViewModel(null, pinnedItems));
                }

                return groups;
            }
        }

        public CountryItemViewModel SelectedItem
        {
            // The getter searches only the filtered items, so it returns null when the search
            // hides the selected country.
            get => FilteredItems.FirstOrDefault(item => item.IsSelected);
            set
            {
                // All items are cleared first so at most one stays selected. Setting null clears
                // the selection but leaves SelectedCountryName unchanged.
                Items.ForEach(item => item.IsSelected = false);
                if (value != null)
                {
                    value.IsSelected = true;
                    SelectedCountryName = value.Name;
                }
            }
        }

        private static ProfileService ProfileService => Common.Infrastructure.IoC.Container.Resolve<ProfileService>();
        private IList<CountryModel> CountryModels { get; set; }

        private IList<CountryItemViewModel> Items { get; set; }

        /// <summary>
        /// Name matches ignore case and can occur anywhere in the name. Prefix and code must match
        /// from the start. For example, "61" matches the prefix 61, "+61" matches the code, and
        /// "can" matches "Canada".
        /// </summary>
        private IList<CountryItemViewModel> FilteredItems =>
            !string.IsNullOrEmpty(SearchText)
                ? Items.Where(item => item.Name.ToLower().Contains(SearchText.ToLower()) ||
                                      item.PhonePrefix.StartsWith(SearchText, StringComparison.Ordinal) ||
                                      item.Code.StartsWith(SearchText, StringComparison.Ordinal))
                    .ToList()
                : Items;

        public CountrySelectionViewModel()
        {
            PageTitle = Labels.Country;
            IsCancelOnBackButton = true;
            // Starting with an empty list lets the filters and groups run before the data arrives.
            Items = new List<CountryItemViewModel>();
        }

        protected override async Task PopulateDataAsync()
        {
            var result = await ProfileService.GetCountriesAsync().ConfigureAwait(false);
            if (result.Success)
            {
                CountryModels = result.Data;
                Items = CountryModels.OrderBy(model => model.Name, StringComparer.CurrentCulture)
                    .Select(model => new CountryItemViewModel
                    {
                        Name = model.Name,
                        PhonePrefix = model.PhonePrefix.ToString(),
                        IsPinned = PinnedCountries.Contains(model.Name),
                        IsSelected = model.Name == SelectedCountryName
                    }).ToList();
            }
            else
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }

            // Raised after both success and failure, so the list refreshes either way.
            OnPropertyChanged(nameof(FilteredItemGroups));
            OnPropertyChanged(nameof(SelectedItem));
        }

        public override async Task Save(object arg)
        {
            await base.Save(arg).ConfigureAwait(false);
            // Picks the model whose name matches the last selection, for the contact information
            // page to read when it repopulates.
            ProfileService.SelectedCountryModel = CountryModels.First(model => model.Name == SelectedCountryName);
            Back();
        }
    }

    /// <summary>
    /// One titled section of the country list. The title is a capital letter, or null for the
    /// pinned section.
    /// </summary>
    public class CountryGroupViewModel : ObservableCollection<CountryItemViewModel>
    {
        public CountryGroupViewModel(string title, IEnumerable<CountryItemViewModel> items) : base(items)
        {
            Title = title;
        }

        public string Title { get; }
    }

    public class CountryItemViewModel : BaseCellViewModel
    {
        private bool _isSelected;
        public string Name { get; set; }
        public string PhonePrefix { get; set; }
        /// <summary>
        /// The phone prefix with a leading "+". The search matches typed text against it.
        /// </summary>
        public string Code => "+" + PhonePrefix;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsPinned { get; set; }
    }
}

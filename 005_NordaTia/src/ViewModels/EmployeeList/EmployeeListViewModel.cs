/*
 * Shows the employee list with two layers of filtering. PrepareAfterLoading narrows the service's
 * EmployeeList to employees holding any position in PositionsForFilter and wraps them as item view
 * models. FilteredEmployeeItems then applies the search text on top. OnAppearing fetches from the
 * service on the first load, and later appearances only re-apply the position filter to the data
 * the service already holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.EmployeeList;
using NordaTia.Pages.EmployeeDetails;
using NordaTia.Pages.FilterEmployeesPage;
using NordaTia.Resources.Multilingual;

namespace NordaTia.ViewModels.EmployeeList
{
    [AnalyticsPage("EmployeeList")]
    public class EmployeeListViewModel : BaseDetailPageViewModel
    {
        protected readonly EmployeeListService EmployeeListService;

        private string _searchText;
        private int _filterCountText;
        private IList<EmployeeItemViewModel> _employeeItems;

        public EmployeeListViewModel()
        {
            EmployeeListService = IoC.Container.Resolve<EmployeeListService>();
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // A search change raises FilteredEmployeeItems, which is recomputed on every read
                // rather than stored.
                if (SetProperty(ref _searchText, value))
                {
                    OnPropertyChanged(nameof(FilteredEmployeeItems));
                }
            }
        }

        public IList<EmployeeItemViewModel> EmployeeItems
        {
            get => _employeeItems;
            set
            {
                if (SetProperty(ref _employeeItems, value))
                {
                    OnPropertyChanged(nameof(FilteredEmployeeItems));
                }
            }
        }

        public IList<EmployeeItemViewModel> FilteredEmployeeItems
        {
            get
            {
                // A blank or whitespace search returns the unfiltered list itself.
                if (string.IsNullOrWhiteSpace(SearchText))
                {
                    return EmployeeItems;
                }
                // Matches substrings case-insensitively through ToLower: a search for "an" keeps
                // "Anna" and "Johan", and items with a null name are dropped. A null EmployeeItems
                // gives null.
                return EmployeeItems?.Where(item => item.Name?.ToLower().Contains(SearchText.ToLower()) ?? false).ToList();
            }
        }
        /// <summary>
        /// Number of positions currently in the service's filter; zero means no position filtering.
        /// </summary>
        public int FilterCounter
        {
            get => _filterCountText;
            set => SetProperty(ref _filterCountText, value);
        }

        private ICommand _openFilterCommand;
        public ICommand OpenFilterCommand => _openFilterCommand ?? (_openFilterCommand = new ThreadSafeCommand(async (obj) =>
        {
            await Nav.Instance.Push(() => new FilterEmployeesPage()).ConfigureAwait(false);
        }, 300));

        public void OnAppearing()
        {
            if (IsFirstLoad)
            {
                PopulateData();
            }
            else
            {
                // Later appearances skip the fetch and rebuild the items from the service's cached
                // list, picking up any change to the position filter.
                PrepareAfterLoading();
            }
        }

        protected override async Task PopulateDataAsync()
        {
            PageTitle = Labels.EmployeeList;

            await base.PopulateDataAsync().ConfigureAwait(false);

            // On failure EmployeeItems keeps its previous contents and an error is shown.
            var employeeListResult = await EmployeeListService.UpdateEmployeeListAsync().ConfigureAwait(false);

            if (employeeListResult.Success)
            {
                PrepareAfterLoading();
            }
            else
            {
                await BaseApp.ShowError(employeeListResult).ConfigureAwait(false);
            }
        }

        protected void PrepareAfterLoading()
        {
            FilterCounter = EmployeeListService.PositionsForFilter.Count;

            if (FilterCounter != 0)
            {
                // An employee stays if any of its positions shares an Id with any filter position.
                // With filter Ids {3}, positions {1, 3} keep the employee and positions {1, 2}
                // drop it.
                var list = EmployeeListService.EmployeeList.Where((e) => e.Positions.Any((p) =>
                           EmployeeListService.PositionsForFilter.Any((f) => p.Id == f.Id))).ToList();

                // Assigning a new list raises FilteredEmployeeItems, so the current search is
                // applied again.
                EmployeeItems = list.Select(EmployeeItemViewModel.FromModel).ToList();
            }
            else
            {
                EmployeeItems = EmployeeListService.EmployeeList.Select(EmployeeItemViewModel.FromModel).ToList();
            }
        }
    }
}

/*
 * Lets the user choose which employee positions the employee list is filtered by. On first load
 * the selection comes either from the incoming SelectedItems, after the employee list is
 * refreshed, or from the service's current PositionsForFilter. PrepareData then rebuilds one
 * checkable row per position. Each check change, and the clear/select-all button, recomputes the
 * selection and rebuilds the rows. Save writes the selection back to
 * EmployeeListService.PositionsForFilter and pops the page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Analytics;
using NordaTia.Models.EmployeeList;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using NordaTia.Infrastructure.DataServices;
using Autofac;
using NordaTia.Resources.Multilingual;
using Common.Infrastructure;

namespace NordaTia.ViewModels.FilterEmployees
{
    [AnalyticsPage("FilterEmployee")]
    public class FilterEmployeeViewModel : MultiSelectViewModel
    {
        protected readonly EmployeeListService EmployeeListService;
        private string _rightButtonTitle;
        private ICommand _rightButtonCommand;
        private ICommand _positionCheckChangeCommand;
        /// <summary>
        /// Ids of the chosen positions; rows are rebuilt from this list rather than edited in
        /// place.
        /// </summary>
        private IList<long> _selectedPositions;

        public FilterEmployeeViewModel()
        {
            PageTitle = Labels.FilterEmployee;
            EmployeeListService = IoC.Container.Resolve<EmployeeListService>();
        }

        public string ClearOrSelectTitle
        {
            get => _rightButtonTitle;
            set => SetProperty(ref _rightButtonTitle, value);
        }

        public ICommand RightButtonCommand => _rightButtonCommand ?? (_rightButtonCommand = new ThreadSafeCommand(() =>
        {
            // Works as a toggle: any selection clears everything, and an empty one selects every
            // position the service holds.
            _selectedPositions = _selectedPositions.Any()
                ? new List<long>()
                : EmployeeListService.Positions.Select(x => (long)x.Id).ToList();

            HasChanges = true;
            PrepareData();
        }));

        private ICommand PositionCheckChangeCommand => _positionCheckChangeCommand ?? (_positionCheckChangeCommand = new Command(obj =>
        {
            var selectedItems = Items.Where(x => ((FilterEmployeesItemViewModel)x).IsChecked).Select(x => (FilterEmployeesItemViewModel)x);
            // The selection is re-derived from the checked rows, keeping only ids that match a
            // position in EmployeeListService.Positions.
            _selectedPositions = EmployeeListService.Positions.Where(x => selectedItems.Any(t => t.Id == x.Id)).Select(x => (long)x.Id).ToList();

            ClearOrSelectTitle = _selectedPositions.Any() ? Labels.ClearAll : Labels.SelectAll;

            HasChanges = true;
            PrepareData();
        }));

        public override Task Save(object arg)
        {
            // The filter is rebuilt from Positions in service order, keeping each position whose
            // id is in the selection.
            EmployeeListService.PositionsForFilter =
                EmployeeListService.Positions.Where(p => _selectedPositions.Any(sp => sp == p.Id)).ToList();

            Common.Services.Nav.Instance.Pop();

            return base.Save(arg);
        }

        protected override async Task PopulateDataAsync()
        {
            if (IsFirstLoad)
            {
                // A non-default AdditionalProperty takes the selection from SelectedItems and
                // refreshes the employee list first; otherwise the service's existing filter is
                // reused.
                if (AdditionalProperty != default(int))
                {
                    IsLoading = true;
                    _selectedPositions = SelectedItems == null ? new List<long>() : SelectedItems.ToList();
                    await EmployeeListService.UpdateEmployeeListAsync();
                    IsLoading = false;
                }
                else
                {
                    _selectedPositions = EmployeeListService.PositionsForFilter.Select(x => (long)x.Id).ToList();
                }

                PrepareData();
            }
        }

        private void PrepareData()
        {
            ClearOrSelectTitle = _selectedPositions.Any() ? Labels.ClearAll : Labels.SelectAll;

            // Rows are sorted by name and all share PositionCheckChangeCommand, so every check
            // change lands in the same recompute step.
            var list = EmployeeListService.Positions.Distinct().OrderBy(x => x.Name).Select(x => new FilterEmployeesItemViewModel
            {
                Model = x,
                IsChecked = _selectedPositions.Any(t => x.Id == t),
                CheckChangeCommand = PositionCheckChangeCommand
            }).ToList();

            Items = new List<CheckableItemViewModel>(list);
            // Records the row count in AdditionalProperty.
            AdditionalProperty = Items.Count;
        }
    }
}

/*
 * Shows one position in the filter list, taking the row text and id from its PositionModel.
 */
using NordaTia.ViewModels.Shared;
using NordaTia.Models.EmployeeList;

namespace NordaTia.ViewModels.FilterEmployees
{
    public class FilterEmployeesItemViewModel : CheckableItemViewModel
    {
        public override string Text =>

            (Model as PositionModel)?.Name;

        public override long Id => (Model as PositionModel).Id;
    }
}

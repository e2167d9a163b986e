/*
 * Cell view model for one employee in the list. Name and PrimaryPositionName are read null-safely
 * from a private model set through FromModel, and selecting the cell pushes that employee's
 * details page.
 */
using System.Windows.Input;
using Common.Infrastructure;
using Common.Services;
using Common.UI.ViewModels;
using NordaTia.Models.EmployeeList;
using NordaTia.Pages.EmployeeDetails;
using Xamarin.Forms;

namespace NordaTia.ViewModels.EmployeeList
{
    public class EmployeeItemViewModel : BaseCellViewModel
    {
        private EmployeeModel _model;

        public string Name => Model?.EmployeeName;
        public string PrimaryPositionName => Model?.PrimaryPosition?.Name;

        private ICommand _itemSelectedCommand;
        /// <summary>
        /// Created once on first access and then reused. The details page is handed to Nav as a
        /// factory lambda, not as a ready instance.
        /// </summary>
        public ICommand ItemSelectedCommand => _itemSelectedCommand ?? (_itemSelectedCommand = new ThreadSafeCommand(async () =>
        {
            await Nav.Instance.Push(() => new EmployeeDetailsPage(Model)).ConfigureAwait(false);
        }, 300));

        public static EmployeeItemViewModel FromModel(EmployeeModel model)
        {
            return new EmployeeItemViewModel
            {
                Model = model
            };
        }

        private EmployeeModel Model
        {
            get => _model;
            set
            {
                // Name and PrimaryPositionName are computed from Model, so they are announced
                // again only when the model actually changes.
                if (SetProperty(ref _model, value))
                {
                    OnPropertyChanged(nameof(Name));
                    OnPropertyChanged(nameof(PrimaryPositionName));
                }
            }
        }
    }
}

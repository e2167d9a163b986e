/*
 * Wraps one coworker record for a list cell. The model is set once through FromModel, and Name,
 * IsAvailable and IsPrimaryLocation read straight from it. Tapping runs Command, which pushes the
 * employee details page for the same record.
 */
using System.Windows.Input;
using Common.Infrastructure;
using Common.Services;
using Common.ViewModels;
using NordaTia.Models.EmployeeList;
using NordaTia.Pages.EmployeeDetails;
using Xamarin.Forms;

namespace NordaTia.ViewModels.CoWorkers
{
    public class CoworkerItemViewModel : BaseViewModel
    {
        private CoworkerModel _model;

        public string Name => Model.EmployeeName;
        /// <summary>
        /// Availability is the inverse of the override flag, so IsOverridesAvailability true shows
        /// as unavailable.
        /// </summary>
        public bool IsAvailable => !Model.IsOverridesAvailability;
        public bool IsPrimaryLocation => Model.IsPrimaryLocation;

        private ICommand _command;
        /// <summary>
        /// Built on first access and then reused, so every binding shares one command instance.
        /// </summary>
        public ICommand Command => _command ?? (_command = new ThreadSafeCommand(async () =>
        {
            await Nav.Instance.Push(() => new EmployeeDetailsPage((EmployeeModel)Model)).ConfigureAwait(false);
        }, 300));

        private CoworkerModel Model
        {
            get => _model;
            set
            {
                if (SetProperty(ref _model, value))
                {
                    OnPropertyChanged(nameof(Name));
                    OnPropertyChanged(nameof(IsAvailable));
                    OnPropertyChanged(nameof(IsPrimaryLocation));
                }
            }
        }

        public static CoworkerItemViewModel FromModel(CoworkerModel model)
        {
            return new CoworkerItemViewModel
            {
                Model = model
            };
        }
    }
}

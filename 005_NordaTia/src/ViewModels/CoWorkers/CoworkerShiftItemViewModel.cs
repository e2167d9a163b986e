/*
 * Turns one coworker shift into display text: the name, the position with an optional station, and
 * the start and end times. Each value is computed from a private model set through FromModel, and
 * the model's setter re-raises every text property.
 */
using Common.Infrastructure;
using Common.ViewModels;
using NordaTia.Models.EmployeeList;

namespace NordaTia.ViewModels.CoWorkers
{
    public class CoworkerShiftItemViewModel : BaseViewModel
    {
        private CoworkerShiftModel _model;

        public string Name => Model.EmployeeName;

        /// <summary>
        /// The station is appended only when it has non-blank text: Cook and Grill give "Cook:
        /// Grill", while Cook and " " give "Cook".
        /// </summary>
        public string PositionName => string.IsNullOrWhiteSpace(Model.StationName)
            ? Model.PositionName
            : $"{Model.PositionName}: {Model.StationName}";

        public string StartTimeText => Model.InTime.ToString("t");

        /// <summary>
        /// The "t" format gives the current culture's short time; a missing OutTime yields null.
        /// </summary>
        public string EndTimeText => Model.OutTime?.ToString("t");

        private CoworkerShiftModel Model
        {
            get => _model;
            set
            {
                if (SetProperty(ref _model, value))
                {
                    OnPropertyChanged(nameof(Name));
                    OnPropertyChanged(nameof(PositionName));
                    OnPropertyChanged(nameof(StartTimeText));
                    OnPropertyChanged(nameof(EndTimeText));
                }
            }
        }

        public static CoworkerShiftItemViewModel FromModel(CoworkerShiftModel model)
        {
            return new CoworkerShiftItemViewModel
            {
                Model = model
            };
        }
    }
}

/*
 * A group of shift rows for one date that is itself the observable collection the list binds to.
 * Its date, location and note flags are set by the code that builds it. FromModel is the way to
 * create one, since the constructor is protected, and it wires the note command to a callback that
 * receives the group's Date.
 */
using NordaTia.ViewModels.Shared;
using NordaTia.ViewModels.Shared.Shifts;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Infrastructure;
using Common.ViewModels;

namespace NordaTia.ViewModels.MySchedule
{
    public class ShiftGroupViewModel : ObservableCollection<BaseShiftItemViewModel>
    {
        /// <summary>
        /// Cleared while the note callback runs, so CanExecute reports false and a second tap is
        /// refused until it finishes. It is volatile because it is written and read across awaits.
        /// </summary>
        private volatile bool _canExecute = true;

        public DateTime Date { get; set; }

        public string LocationName { get; set; }

        public bool IsDateVisible { get; set; }

        public bool IsLocationVisible { get; set; }

        public bool HasNotes { get; set; }

        public ICommand OpenShiftNotesDetailsCommand { get; set; }

        private bool IsMyShift { get; set; }

        protected ShiftGroupViewModel(Func<DateTime, Task> openShiftNoteAction)
        {
            OpenShiftNotesDetailsCommand = new ThreadSafeCommand(async () => {
                _canExecute = false;
                await openShiftNoteAction(Date).ConfigureAwait(false);
                _canExecute = true;
            }, ()=> {
                return _canExecute;
            }, 300);
        }

        public static ShiftGroupViewModel FromModel(Models.Shift.ShiftModel shiftModel, Func<DateTime, Task> openShiftNoteAction)
        {
            var viewModel = new ShiftGroupViewModel(openShiftNoteAction);

            viewModel.Date = shiftModel.ShiftStartDate;
            viewModel.LocationName = shiftModel.LocationName;
            viewModel.IsMyShift = shiftModel is Models.Shift.ScheduleShiftModel;
            return viewModel;
        }
    }
}

/*
 * Header for one weekday in the availability list, with a command that pushes AddAvailabilityPage
 * for that day.
 */
using System;
using System.Windows.Input;
using Common.Infrastructure;
using Common.Services;
using Common.ViewModels;
using NordaTia.Models.MyTime;
using NordaTia.Pages.MyTime;

namespace NordaTia.ViewModels.MyTime.Availability
{
    public class AvailabilityDayHeaderItemViewModel : BaseViewModel
    {
        private ICommand _addAvailabilityCommand;

        public string Text { get; private set; }
        public DayOfWeek DayOfWeek { get; private set; }
        /// <summary>
        /// Write-only. Assigning a model copies its day and builds the current culture's upper-case
        /// day name from it; a null model throws. Text and DayOfWeek raise no change notification
        /// when they change.
        /// </summary>
        public AvailabilityDayModel Model
        {
            set
            {
                DayOfWeek = value.DayOfWeek;
                Text = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek).ToUpper();
            }
        }

        public ICommand AddAvailabilityCommand
        {
            get { return _addAvailabilityCommand ?? (_addAvailabilityCommand = new ThreadSafeCommand(async () => await OnAddAvailabilityCommand().ConfigureAwait(false), 300)); }
        }

        private async System.Threading.Tasks.Task OnAddAvailabilityCommand() =>
            await Nav.Instance.Push(() => new AddAvailabilityPage(DayOfWeek)).ConfigureAwait(false);
    }
}

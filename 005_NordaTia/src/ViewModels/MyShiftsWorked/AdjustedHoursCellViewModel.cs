/*
 * Holds original hours, adjusted hours and their variance as plain settable values for a cell.
 */
using Common.ViewModels;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public class AdjustedHoursCellViewModel : BaseViewModel
    {
        public double OriginalHours { get; set; }

        public double AdjustedHours { get; set; }

        public double HoursVariance { get; set; }
    }
}

/*
 * Shift info row that can carry a second value alongside the first.
 */
using NordaTia.ViewModels.Shared.Shifts;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public class DualShiftInfoItemViewModel : ShiftInfoItemViewModel
    {

        public string SecondValue { get; set; }

        public bool IsSingleValue { get; set; }
    }
}

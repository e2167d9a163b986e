/*
 * Fixes the generic shift item cell to ShiftItemViewModel as a non-generic type.
 */
using NordaTia.ViewModels.MySchedule;
using NordaTia.Views.Shared.Shifts;

namespace NordaTia.Views.MySchedule
{
    public class ShiftItemCell : ShiftItemCellGeneric<ShiftItemViewModel> { }
}

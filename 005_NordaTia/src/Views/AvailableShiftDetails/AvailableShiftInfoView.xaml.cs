/*
 * Specialises the shared generic shift info view for available-shift items and view models.
 */
using NordaTia.ViewModels.AvailableShiftDetails;
using NordaTia.Views.Shared.Shifts;
namespace NordaTia.Views.AvailableShiftDetails
{
    public class AvailableShiftInfoView : ShiftInfoViewGeneric<AvailableShiftInfoItemView, AvailableShiftInfoViewModel, AvailableShiftInfoItemViewModel> { }
}

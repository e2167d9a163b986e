/*
 * List cell that shows a location name.
 */
using Common.ViewModels;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public class LocationCellViewModel : BaseViewModel
    {
        public string LocationName { get; set; }
    }
}

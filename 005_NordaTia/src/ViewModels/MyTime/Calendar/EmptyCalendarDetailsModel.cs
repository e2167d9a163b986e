/*
 * Checkable row whose ChangeCheck override does nothing, carrying no data of its own.
 */
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyTime.Calendar
{
    public class EmptyCalendarDetailsModel : CheckableItemViewModel
    {
        public override void ChangeCheck()
        {
        }
    }
}

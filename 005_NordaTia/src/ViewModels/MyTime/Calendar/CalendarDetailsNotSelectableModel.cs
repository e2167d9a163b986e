/*
 * Calendar-details row that adds a Description and overrides ChangeCheck with an empty body, so
 * calling it changes nothing.
 */
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyTime.Calendar
{
    public class CalendarDetailsNotSelectableModel : CalendarDetailsSelectableModel
    {
        public string Description { get; set; }

        public override void ChangeCheck()
        {
        }
    }
}

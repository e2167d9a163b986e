/*
 * A named calendar detail item with an integer Id and an AvailabilityType.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.MyTime
{
    public class CalendarDetailsItemModel
    {
        public CalendarDetailsItemModel()
        { }

        public AvailabilityType AvailabilityType { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }
    }
}

/*
 * Recurrence settings: a type id, interval, day number and a time held as a string.
 */
namespace NordaTia.Models.MyTime
{
    public class RecurrenceModel
    {
        public int DayNumber { get; set; }

        public int Interval { get; set; }

        public string RecurrenceTime { get; set; }

        public int RecurrenceTypeId { get; set; }
    }
}

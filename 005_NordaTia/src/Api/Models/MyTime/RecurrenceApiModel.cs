/*
 * Recurrence settings held as integers plus a RecurrenceTime string that is passed through
 * unparsed.
 */
using NordaTia.Converters;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.MyTime
{
    public class RecurrenceApiModel
    {
        public int DayNumber { get; set; }

        public int Interval { get; set; }

        public string RecurrenceTime { get; set; }

        public int RecurrenceTypeId { get; set; }
    }
}

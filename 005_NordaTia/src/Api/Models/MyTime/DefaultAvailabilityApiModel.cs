/*
 * Recurring availability for a weekday, given as times of day rather than as dates.
 */
using NordaTia.Converters;
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;

namespace NordaTia.Api.Models.MyTime
{
    public class DefaultAvailabilityApiModel
    {
        [JsonProperty("allDay")]
        public bool IsAllDay { get; set; }

        public AvailabilityType AvailabilityType { get; set; }

        public WeekDay DayOfWeek { get; set; }

        /// <summary>
        /// Both times go through TimespanConverter rather than the default TimeSpan handling.
        /// </summary>
        [JsonConverter(typeof(TimespanConverter))]
        public TimeSpan EndTime { get; set; }

        [JsonConverter(typeof(TimespanConverter))]
        public TimeSpan StartTime { get; set; }
    }
}

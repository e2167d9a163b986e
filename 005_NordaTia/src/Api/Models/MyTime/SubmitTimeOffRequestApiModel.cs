/*
 * Time-off request with a message and separate date and time-of-day parts for both start and end.
 */
using NordaTia.Converters;
using Newtonsoft.Json;
using System;

namespace NordaTia.Api.Models.MyTime
{
    public class SubmitTimeOffRequestApiModel
    {
        public bool AllDay { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// The time parts use TimespanConverter, while the dates use the default DateTime handling.
        /// </summary>
        [JsonConverter(typeof(TimespanConverter))]
        public TimeSpan EndTime { get; set; }

        public string Message { get; set; }

        public DateTime StartDate { get; set; }

        [JsonConverter(typeof(TimespanConverter))]
        public TimeSpan StartTime { get; set; }
    }
}

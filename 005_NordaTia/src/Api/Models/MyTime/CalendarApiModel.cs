/*
 * Calendar response with per-day details, the location's current time and the weekday each week
 * starts on.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyTime
{
    public class CalendarApiModel
    {
        /// <summary>
        /// Read from the JSON name dayDetails.
        /// </summary>
        [JsonProperty("dayDetails")]
        public List<CalendarDayApiModel> Days { get; set; }

        public DateTime LocationDateTime { get; set; }

        public WeekDay StartDayOfWeek { get; set; }
    }
}

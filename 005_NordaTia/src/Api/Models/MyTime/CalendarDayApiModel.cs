/*
 * One calendar date that collects its availabilities, scheduled shifts and time-off entries, with
 * flags that decide which actions are offered.
 */
using NordaTia.Api.Models.Shift;
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyTime
{
    public class CalendarDayApiModel
    {
        public DateTime Date { get; set; }

        /// <summary>
        /// The flags bind to JSON names such as dayBlackout, dayEditable and showAddTimeOffBtn.
        /// </summary>
        [JsonProperty("dayBlackout")]
        public bool IsBlackout { get; set; }

        [JsonProperty("dayEditable")]
        public bool IsEditable { get; set; }

        [JsonProperty("showAddAvailableTimeBtn")]
        public bool IsAddAvailableTimePossible { get; set; }

        [JsonProperty("showAddTimeOffBtn")]
        public bool IsAddTimeOffPossible { get; set; }

        /// <summary>
        /// Nullable and read from wholeDayAvailabilityType; it stays null when the JSON gives no
        /// whole-day type.
        /// </summary>
        [JsonProperty("wholeDayAvailabilityType")]
        public AvailabilityType? AllDayAvailabilityType { get; set; }

        public IList<AvailabilityApiModel> Availabilities { get; set; }
        public IList<ScheduleShiftApiModel> Shifts { get; set; }
        public IList<TimeOffApiModel> TimeOffs { get; set; }
    }
}

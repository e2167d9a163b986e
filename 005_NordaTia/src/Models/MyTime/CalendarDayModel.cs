/*
 * One calendar date, holding its custom availabilities, shifts and time-offs together with flags
 * that say what can be added or edited that day.
 */
using NordaTia.Models.Enums;
using NordaTia.Models.Shift;
using System;
using System.Collections.Generic;

namespace NordaTia.Models.MyTime
{
    public class CalendarDayModel
    {
        public DateTime Date { get; set; }

        public bool IsBlackout { get; set; }

        /// <summary>
        /// The setter is internal, so only code in this assembly can change IsEmpty.
        /// </summary>
        public bool IsEmpty { get; internal set; }

        public bool IsEditable { get; set; }

        public bool IsAddAvailableTimePossible { get; set; }

        public bool IsAddTimeOffPossible { get; set; }

        /// <summary>
        /// Nullable, so null means no all-day availability type is given for the day.
        /// </summary>
        public AvailabilityType? AllDayAvailabilityType { get; set; }

        /// <summary>
        /// Custom availabilities set for specific day
        /// </summary>
        public IList<AvailabilityModel> Availabilities { get; set; }

        public IList<ScheduleShiftModel> Shifts { get; set; }

        public IList<TimeOffModel> TimeOffs { get; set; }
    }
}

/*
 * A default availability for one DayOfWeek, given as start and end TimeSpans, with an all-day flag
 * and its type.
 */
using NordaTia.Models.Enums;
using System;

namespace NordaTia.Models.MyTime
{
    public class DefaultAvailabilityModel : ICloneable
    {
        public bool IsAllDay { get; set; }

        public AvailabilityType AvailabilityType { get; set; }

        public DayOfWeek DayOfWeek { get; set; }

        public TimeSpan EndTime { get; set; }

        public TimeSpan StartTime { get; set; }

        /// <summary>
        /// Copies all five properties into a new instance; AvailabilityDayModel.Clone calls this
        /// for each entry of its list.
        /// </summary>
        public object Clone()
        {
            return new DefaultAvailabilityModel
            {
                AvailabilityType = this.AvailabilityType,
                DayOfWeek = this.DayOfWeek,
                StartTime = this.StartTime,
                EndTime = this.EndTime,
                IsAllDay = this.IsAllDay
            };
        }
    }
}

/*
 * One time-off request, with separate date and time-of-day parts for start and end, its status as
 * both enum and name, and whether it lies in the past or can be cancelled.
 */
using NordaTia.Models.Enums;
using System;

namespace NordaTia.Models.MyTime
{
    public class TimeOffModel
    {
        public bool IsAllDay { get; set; }

        public string Description { get; set; }

        public DateTime StartDate { get; set; }

        public TimeSpan StartTime { get; set; }

        public DateTime EndDate { get; set; }

        public TimeSpan EndTime { get; set; }

        public bool IsRequestInThePast { get; set; }

        public string RequestStatusName { get; set; }

        public RequestStatus RequestStatus { get; set; }

        public bool IsCancelPossible { get; set; }

        public long TimeOffRequestId { get; set; }
    }
}

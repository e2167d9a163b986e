/*
 * Holds the time off request form values that TimeOffRequestPage saves and restores: all-day flag,
 * times, dates and message.
 */
using System;

namespace NordaTia.Pages.MyTime
{
    public class State
    {
        public bool AllDay { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime TimeOffDateStart { get; set; }
        public DateTime LocationDate { get; set; }
        public string Message { get; set; }
    }
}

/*
 * Default weekly availability: the days with their blocks, the week's start weekday, an optional
 * start date and the week start dates that are allowed.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyTime
{
    public class DefaultAvailabilityWeekApiModel
    {
        public IList<DateTime> AllowedWeekStartDates { get; set; }
        public DateTime? AvailabilityStartDate { get; set; }
        public IList<AvailabilityDayApiModel> Days { get; set; }
        public WeekDay StartDayOfWeek { get; set; }
    }
}

/*
 * Default availability for one weekday: the WeekDay value plus its list of time blocks.
 */
using NordaTia.Models.Enums;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyTime
{
    public class AvailabilityDayApiModel
    {
        public IList<DefaultAvailabilityApiModel> AvailabilitiesForDay { get; set; }
        public WeekDay DayOfWeek { get; set; }
    }
}

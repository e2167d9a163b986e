/*
 * A calendar's days with its week start day and a LocationDateTime. The constructor requires the
 * start day, which stays settable afterwards.
 */
using NordaTia.Models.Enums;
using System;
using System.Collections.Generic;

namespace NordaTia.Models.MyTime
{
    public class CalendarModel
    {
        public CalendarModel(WeekDay startDayOfWeek)
        {
            StartDayOfWeek = startDayOfWeek;
        }

        public List<CalendarDayModel> Days { get; set; }

        public WeekDay StartDayOfWeek { get; set; }

        public DateTime LocationDateTime { get; set; }
    }
}

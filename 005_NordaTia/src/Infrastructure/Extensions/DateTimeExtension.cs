/*
 * Formats TimeSpan durations for display, either as a total-hours count with a localized unit or
 * as a clock time.
 */
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using NordaTia.Resources.Multilingual;
using System;

namespace NordaTia.Infrastructure.Extensions
{
    public static class DateTimeExtension
    {
        public static string ToHoursString(this TimeSpan time)
        {
            var hoursString = $"{time.TotalHours.ToNumberString()} {Labels.Hours}";

            return hoursString;
        }

        public static string ToShortTimeString(this TimeSpan time)
        {
            // Adding the span to DateTime's zero value lets the culture's short time format apply.
            // A span of a day or more wraps, so 25 hours shows as 1:00.
            var dateTime = new DateTime();
            dateTime = dateTime.Add(time);

            return dateTime.ToShortTimeString();
        }
    }
}

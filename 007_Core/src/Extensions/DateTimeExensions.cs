/*
 * Date helpers that compare calendar dates only and ignore time of day.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class DateTimeExensions
    {
        public static bool ContainsDays(this DateTime startDate, DateTime endDate, IEnumerable<DayOfWeek> days)
        {
            if (!days.Any())
                return false;

            // In case we have all days or difference is more than 7 days (all possible)
            if (days.Count() == 7 || (endDate.Date - startDate.Date).Days + 1 >= 7)
                return true;

            // Walks each day from start to end inclusive; if end precedes start, the loop doesn't
            // run and the result is false.
            for (var date = startDate.Date; date <= endDate.Date; date = date.AddDays(1))
                if (days.Any(item => item == date.DayOfWeek))
                    return true;

            return false;
        }

        /// <summary>
        /// Compares against DateTime.Today, which uses the local clock.
        /// </summary>
        public static bool IsToday(this DateTime dateTime) => DateTime.Today == dateTime.Date;

    }
}

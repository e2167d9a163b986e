using NordaTia.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordaTia.Models.MyTime
{
    public class DefaultAvailabilityWeekModel : ICloneable
    {
        public IList<DateTime> AllowedWeekStartDates { get; set; }

        /// <summary>
        /// Start date of the availability week.
        /// </summary>
        public DateTime? AvailabilityStartDate { get; set; }

        /// <summary>
        /// Default availability day models.
        /// </summary>
        public IList<AvailabilityDayModel> Days { get; set; }

        /// <summary>
        /// Start day of the calendar.
        /// </summary>
        public WeekDay StartDayOfWeek { get; set; }

        /// <summary>
        /// AllowedWeekStartDates is shared with the copy, not copied, while each day is cloned in
        /// full. Throws if Days is null.
        /// </summary>
        public object Clone()
        {
            return new DefaultAvailabilityWeekModel
            {
                AllowedWeekStartDates = this.AllowedWeekStartDates,
                AvailabilityStartDate = this.AvailabilityStartDate,
                StartDayOfWeek = StartDayOfWeek,
                Days = Days.Select(model => model.Clone()).Cast<AvailabilityDayModel>().ToList(),
            };
        }
    }
}

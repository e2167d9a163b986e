/*
 * One weekday's list of default availabilities, which can be cloned as a deep copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordaTia.Models.MyTime
{
    public class AvailabilityDayModel : ICloneable
    {
        public IList<DefaultAvailabilityModel> AvailabilitiesForDay { get; set; }

        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// Clones each DefaultAvailabilityModel through its own Clone, so editing the copy leaves
        /// the original entries untouched. A null AvailabilitiesForDay makes Select throw.
        /// </summary>
        public object Clone()
        {
            return new AvailabilityDayModel
            {
                DayOfWeek = this.DayOfWeek,
                AvailabilitiesForDay = AvailabilitiesForDay.Select(model => model.Clone()).Cast<DefaultAvailabilityModel>().ToList()
            };
        }
    }
}

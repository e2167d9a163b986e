/*
 * One labor date in the shifts-worked view, with original and adjusted hour totals, a variance,
 * adjustment flags and shifts grouped by location.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyShiftsWorked
{
    public class MyShiftsWorkedDayApiModel
    {
        public double AdjustedTotalHours { get; set; }
        public bool HoursWereAdjusted { get; set; }

        /// <summary>
        /// The Is-prefixed flags bind to shorter JSON names such as adjustmentAcknowledged and
        /// eligibleForAcknowledge.
        /// </summary>
        [JsonProperty("adjustmentAcknowledged")]
        public bool IsAdjustmentAcknowledged { get; set; }

        [JsonProperty("eligibleForAcknowledge")]
        public bool IsEligibleForAcknowledge { get; set; }

        /// <summary>
        /// The nesting runs day, then location, then shift, and is read from
        /// laborActualListByLocation.
        /// </summary>
        [JsonProperty("laborActualListByLocation")]
        public IList<LocationWorkedApiModel> WorkedLocations { get; set; }
        public DateTime LaborDate { get; set; }
        public double OriginalTotalHours { get; set; }
        public double Variance { get; set; }
    }
}

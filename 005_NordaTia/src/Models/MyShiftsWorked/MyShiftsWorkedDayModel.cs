/*
 * One labor date's worked locations, with original and adjusted total hours, a Variance value, and
 * flags for adjustment, acknowledgement and eligibility to acknowledge.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Models.MyShiftsWorked
{
    public class MyShiftsWorkedDayModel
    {
        public double AdjustedTotalHours { get; set; }

        public bool HoursWereAdjusted { get; set; }

        public bool IsAdjustmentAcknowledged { get; set; }

        public bool IsEligibleForAcknowledge { get; set; }

        public IList<LocationWorkedModel> WorkedLocations { get; set; }

        public DateTime LaborDate { get; set; }

        public double OriginalTotalHours { get; set; }

        public double Variance { get; set; }
    }
}

/*
 * Result of a time-off submission: flags for clashes with blackout dates, existing shifts and the
 * maximum date, plus the blackout intervals involved.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyTime
{
    public class SubmitTimeOffResponceApiModel
    {
        public IList<BlackoutApiInterval> BlackoutIntervals { get; set; }

        /// <summary>
        /// These two flags are nullable and can be left unset, unlike RequestIntervalAfterMaxDate,
        /// which is always true or false.
        /// </summary>
        public bool? RequestFallsOnBlackoutDate { get; set; }

        public bool? RequestFallsOnExistingShift { get; set; }

        public bool RequestIntervalAfterMaxDate { get; set; }
    }

    public class BlackoutApiInterval
    {
        public DateTime EndDateTime { get; set; }

        public DateTime StartDateTime { get; set; }
    }
}

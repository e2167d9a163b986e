/*
 * Checks on a time-off request, with any blackout intervals it hits, summed up in one
 * ServiceErrorOccured flag.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordaTia.Models.MyTime
{
    public class TimeOffRequestDataModel
    {
        public IList<BlackoutInterval> BlackoutIntervals { get; set; }

        public bool? RequestFallsOnBlackoutDate { get; set; }

        public bool? RequestFallsOnExistingShift { get; set; }

        public bool RequestIntervalAfterMaxDate { get; set; }

        /// <summary>
        /// Indicates if any error was returned.
        /// </summary>
        [JsonIgnore]
        public bool ServiceErrorOccured
        {
            // True when any blackout interval is listed, either nullable flag is true, or
            // RequestIntervalAfterMaxDate is set. Null flags and a null or empty list count as no
            // error. Example: empty list, blackout flag null, shift flag false, after-max false
            // gives false.
            get
            {
                return (BlackoutIntervals != null &&
                        BlackoutIntervals.Any())
                        ||
                        (RequestFallsOnBlackoutDate.HasValue &&
                         RequestFallsOnBlackoutDate.Value)
                        ||
                        (RequestFallsOnExistingShift.HasValue &&
                         RequestFallsOnExistingShift.Value)
                         ||
                         RequestIntervalAfterMaxDate;
            }
        }
    }

    /// <summary>
    /// One blackout period, given by its start and end date-times.
    /// </summary>
    public class BlackoutInterval
    {
        public DateTime EndDateTime { get; set; }

        public DateTime StartDateTime { get; set; }
    }
}

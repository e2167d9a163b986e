/*
 * Groups worked shifts and supplemental wages under one location name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyShiftsWorked
{
    public class LocationWorkedApiModel
    {
        public string LocationName { get; set; }

        /// <summary>
        /// Bound to the JSON name laborActualShifts rather than Shifts.
        /// </summary>
        [JsonProperty("laborActualShifts")]
        public IList<WorkedShiftApiModel> Shifts { get; set; }
        public IList<SupplementalWageApiModel> SupplementalWages { get; set; }
    }
}

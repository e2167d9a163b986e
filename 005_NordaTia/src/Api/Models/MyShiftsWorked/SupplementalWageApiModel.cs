/*
 * Extra pay line for a worked shift; Hours and LumpSum are both nullable, so either one may be
 * absent.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.MyShiftsWorked
{
    public class SupplementalWageApiModel
    {
        public string Description { get; set; }
        public double? Hours { get; set; }

        /// <summary>
        /// Read from the JSON name laborActualShiftId.
        /// </summary>
        [JsonProperty("laborActualShiftId")]
        public long ShiftId { get; set; }
        public string LocationName { get; set; }
        public double? LumpSum { get; set; }
        public string PositionName { get; set; }
    }
}

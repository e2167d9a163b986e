/*
 * Shift offered for a swap, with Id read as ScheduleShiftId and a flag for overlap with
 * unavailable time.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Shift
{
    public class SwapShiftApiModel : ShiftApiModel
    {
        [JsonProperty("ScheduleShiftId")] 
        public override long Id { get; set; }
        
        public bool OverlapsWithNotAvailableTime { get; set; }
    }
}

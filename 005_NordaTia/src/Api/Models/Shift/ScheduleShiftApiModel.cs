/*
 * An employee's scheduled shift, with offer, swap and take-back button flags and a pending status.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Shift
{
    public class ScheduleShiftApiModel : ShiftApiModel
    {
        /// <summary>
        /// Overrides Id only to bind it to ScheduleShiftId in JSON.
        /// </summary>
        [JsonProperty("ScheduleShiftId")] 
        public override long Id { get; set; }
        
        public long EmployeeId { get; set; }
        public bool DisplayOfferButton { get; set; }
        public bool DisplaySwapButton { get; set; }
        public bool DisplayTakeBackButton { get; set; }
        public ShiftStatus PendingStatus { get; set; }
    }
}

/*
 * Swap request linking the initiator's and the recipient's schedule shift ids, with a message.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models
{
    public class SwapApiModel
    {
        public long InitiatorScheduleShiftId { get; set; }
        public long RecipientScheduleShiftId { get; set; }
        public string Message { get; set; }
    }
}

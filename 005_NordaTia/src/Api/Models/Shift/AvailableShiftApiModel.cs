/*
 * Shift offered to the user, adding button flags, a message, the request type, an availability
 * override flag and a second shift in SwapInfo.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Api.Models.Shift
{
    public class AvailableShiftApiModel : ShiftApiModel
    {
        public bool DisplayCancelBtn { get; set; }
        public bool DisplayDenyBtn { get; set; }
        public bool DisplayPickupBtn { get; set; }
        public string Message { get; set; }
        public bool OverridesNaAvailability { get; set; }
        public ShiftRequestType ShiftRequestType { get; set; }
        public ShiftApiModel SwapInfo { get; set; }
    }
}

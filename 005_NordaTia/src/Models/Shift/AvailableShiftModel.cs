/*
 * Extends ShiftModel with flags for showing cancel, deny and pick-up buttons, a message, an
 * OverridesNaAvailability flag, the request type and a nested ShiftModel for swap info.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.Shift
{
    public class AvailableShiftModel : ShiftModel
    {
        public bool DisplayCancelBtn { get; set; }

        public bool DisplayDenyBtn { get; set; }

        public bool DisplayPickupBtn { get; set; }

        public string Message { get; set; }

        public bool OverridesNaAvailability { get; set; }

        public ShiftRequestType ShiftRequestType { get; set; }

        public ShiftModel SwapInfo { get; set; }
    }
}

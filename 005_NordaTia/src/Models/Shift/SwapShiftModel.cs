/*
 * A ShiftModel plus one flag for overlap with not-available time.
 */
namespace NordaTia.Models.Shift
{
    public class SwapShiftModel : ShiftModel
    {
        public bool OverlapsWithNotAvailableTime { get; set; }
    }
}

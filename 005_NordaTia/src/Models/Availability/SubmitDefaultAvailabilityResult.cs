/*
 * Result of submitting default availability, flagging whether it conflicts with a shift.
 */
namespace NordaTia.Models.Availability
{
    public class SubmitDefaultAvailabilityResult
    {
        public bool AvailabilityInConflictWithShift { get; set; }
    }
}

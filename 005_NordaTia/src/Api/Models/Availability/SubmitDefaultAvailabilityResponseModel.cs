/*
 * Submit response holding one string, AvailabilityInConflictWithShift.
 */
namespace NordaTia.Api.Models.Availability
{
    public class SubmitDefaultAvailabilityResponseModel
    {
        public string AvailabilityInConflictWithShift { get; set; }
    }
}

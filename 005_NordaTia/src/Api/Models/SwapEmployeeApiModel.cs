/*
 * Coworker who is a swap candidate, with name, shift count, and whether their unavailable time
 * overlaps.
 */
namespace NordaTia.Api.Models
{
    public class SwapEmployeeApiModel
    {
        public long EmployeeId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool HasOverlappingNotAvailableTime { get; set; }
        public long ShiftsCount { get; set; }
    }
}

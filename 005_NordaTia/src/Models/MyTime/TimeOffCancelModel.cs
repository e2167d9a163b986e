/*
 * Result of cancelling time off, carrying a RequestStatus.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.MyTime
{
    public class TimeOffCancelModel
    {
        public RequestStatus RequestStatus { get; set; }
    }
}

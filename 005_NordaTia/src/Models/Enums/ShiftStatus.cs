/*
 * Lacks the StringEnumConverter attribute its neighbors have, so Newtonsoft writes these as
 * numbers unless configured otherwise.
 */
using System.Runtime.Serialization;

namespace NordaTia.Models.Enums
{
    public enum ShiftStatus
    {
        [EnumMember(Value = "DEFAULT")] Default,
        [EnumMember(Value = "PENDING")] Pending,
        [EnumMember(Value = "PENDING_SWAP")] PendingSwap,
        [EnumMember(Value = "PENDING_OFFER")] PendingOffer
    }
    
}

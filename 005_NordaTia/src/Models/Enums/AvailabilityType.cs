/*
 * Availability kinds serialized as strings. Default has no EnumMember and is written as "Default",
 * while NotAvailable, Preferred and Available map to their *_APPROVED wire values.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NordaTia.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AvailabilityType
    {
        Default,
        [EnumMember(Value = "SHIFT")] Shift,
        [EnumMember(Value = "NOT_AVAILABLE_APPROVED")] NotAvailable,
        [EnumMember(Value = "NOT_AVAILABLE_PENDING")] NotAvailablePending,
        [EnumMember(Value = "PREFERRED_APPROVED")] Preferred,
        [EnumMember(Value = "PREFERRED_PENDING")] PreferredPending,
        [EnumMember(Value = "AVAILABLE_PENDING")] AvailablePending,
        [EnumMember(Value = "AVAILABLE_APPROVED")] Available
        
    }
}

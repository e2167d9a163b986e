/*
 * Request status serialized as a string. Default, value 0, has no wire name and stays the value
 * when none is read, while ApprovedCancelled maps to "APPROVED_CANCELLED".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NordaTia.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RequestStatus
    {
        Default,
        [EnumMember(Value = "APPROVED")] Approved,
        [EnumMember(Value = "PENDING")] Pending,
        [EnumMember(Value = "DENIED")] Denied,
        [EnumMember(Value = "CANCELLED")] Cancelled,
        [EnumMember(Value = "APPROVED_CANCELLED")] ApprovedCancelled,
        [EnumMember(Value = "EXPIRED")] Expired
    }
}

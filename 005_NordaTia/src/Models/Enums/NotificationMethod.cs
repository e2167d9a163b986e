/*
 * Notification channel serialized as a string; every member, None included, has an upper-case wire
 * value.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NordaTia.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NotificationMethod
    {
        [EnumMember(Value = "NONE")] None,
        [EnumMember(Value = "APP")] App,
        [EnumMember(Value = "EMAIL")] Email,
        [EnumMember(Value = "TEXT")] Text
    }
}

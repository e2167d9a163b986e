/*
 * Weekdays serialized as upper-case strings. Values run from Sunday = 0 to Saturday = 6, the same
 * numbering as System.DayOfWeek, so a cast between them keeps the day.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NordaTia.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WeekDay
    {
        [EnumMember(Value = "SUNDAY")] Sunday,
        [EnumMember(Value = "MONDAY")] Monday,
        [EnumMember(Value = "TUESDAY")] Tuesday,
        [EnumMember(Value = "WEDNESDAY")] Wednesday,
        [EnumMember(Value = "THURSDAY")] Thursday,
        [EnumMember(Value = "FRIDAY")] Friday,
        [EnumMember(Value = "SATURDAY")] Saturday
    }
}

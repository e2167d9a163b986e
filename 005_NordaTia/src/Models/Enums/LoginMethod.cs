/*
 * Login method sent as a string; Unknown is the unmapped default, and EmailPhone reads
 * "EMAIL_OR_PHONE_NUMBER".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NordaTia.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LoginMethod
    {
        Unknown,
        [EnumMember(Value = "EMAIL")] Email,
        [EnumMember(Value = "PHONE_NUMBER")] Phone,
        [EnumMember(Value = "EMAIL_OR_PHONE_NUMBER")] EmailPhone
    }
}

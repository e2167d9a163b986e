/*
 * Recipient kind read as a string; Unknown, value 0, has no wire name, so recipient types that are
 * left unset default to it.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NordaTia.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RecipientType
    {
        Unknown,
        [EnumMember(Value = "ACCOUNT")] Account,
        [EnumMember(Value = "SUBSTRUCTURE")] Substructure,
        [EnumMember(Value = "POSITION")] Position,
        [EnumMember(Value = "ALL")] All
    }
}

/*
 * Sent-message recipient with a nullable read flag and a type read from the JSON key
 * "RecipientType".
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Message
{
    public class SentRecipientApiModel : RecipientApiModel
    {
        public bool? Read { get; set; }
        [JsonProperty("RecipientType")]
        public override RecipientType Type { get; set; }
    }
}

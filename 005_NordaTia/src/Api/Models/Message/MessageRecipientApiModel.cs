/*
 * Thread recipient whose group id is read from the JSON key "RecipientId".
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Message
{
    public class MessageRecipientApiModel : RecipientApiModel
    {
        [JsonProperty("RecipientId")]
        public override long RecipientGroupId { get; set; }
    }
}

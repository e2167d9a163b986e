/*
 * Sent message. Id comes from the JSON key "SentMessageId", alongside the subject and one entry
 * per recipient with its read state.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Message
{
    public class SentMessageApiModel : BaseMessageApiModel
    {
        [JsonProperty("SentMessageId")]
        public override long? Id { get; set; }
        public string Subject { get; set; }
        public IEnumerable<SentRecipientApiModel> Recipients { get; set; }
    }
}

/*
 * One message in a thread. The overridden Id reads the JSON key "InboxMessageId", and the other
 * properties give the sender, the read state and the text.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Message
{
    public class MessageDetailsApiModel : BaseMessageApiModel
    {
        [JsonProperty("InboxMessageId")]
        public override long? Id { get; set; }

        public string SenderName { get; set; }
        public bool Read { get; set; }
        public bool SentByCurrentUser { get; set; }
        public string MessageText { get; set; }
    }
}

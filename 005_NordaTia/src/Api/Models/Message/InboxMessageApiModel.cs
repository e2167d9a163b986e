/*
 * Inbox list item that adds subject, sender name and read state to the shared message fields.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Message
{
    public class InboxMessageApiModel : BaseMessageApiModel
    {
        /// <summary>
        /// The override exists only to bind the inherited Id to the JSON name InboxId.
        /// </summary>
        [JsonProperty("InboxId")]
        public override long? Id { get; set; }
        public string Subject { get; set; }

        public string SenderName { get; set; }

        public bool Read { get; set; }
    }
}

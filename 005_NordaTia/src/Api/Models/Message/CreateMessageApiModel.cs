/*
 * Payload for sending a new message: text, subject and recipients on top of the shared message
 * fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NordaTia.Api.Models.Message
{
    public class CreateMessageApiModel : BaseMessageApiModel
    {
        /// <summary>
        /// JsonIgnore on the override keeps Id out of JSON in both directions, so a create request
        /// never carries an id.
        /// </summary>
        [JsonIgnore]
        public override long? Id { get; set; }
        public string MessageText { get; set; }
        public string Subject { get; set; }
        public IEnumerable<RecipientApiModel> Recipients { get; set; }
    }
}

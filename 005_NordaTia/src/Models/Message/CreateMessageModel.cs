/*
 * A message to be sent: the base fields plus body text and recipients.
 */
using System.Collections.Generic;

namespace NordaTia.Models.Message
{
    public class CreateMessageModel : BaseMessageModel
    {
        public string MessageText { get; set; }

        public IEnumerable<RecipientModel> Recipients { get; set; }
    }
}

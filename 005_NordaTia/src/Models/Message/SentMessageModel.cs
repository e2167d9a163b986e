/*
 * A sent message with the recipients it was addressed to.
 */
using System.Collections.Generic;

namespace NordaTia.Models.Message
{
    public class SentMessageModel : BaseMessageModel
    {
        public IEnumerable<RecipientModel> Recipients { get; set; }
    }
}

/*
 * A generic list of messages whose type derives from BaseMessageModel, such as InboxMessageModel,
 * plus whether sending is allowed.
 */
using System.Collections.Generic;

namespace NordaTia.Models.Message
{
    public class MessagesModel<TMessageModel>
        where TMessageModel : BaseMessageModel
    {
        public IEnumerable<TMessageModel> Messages { get; set; }

        public bool SendMessageAllowed { get; set; }
    }
}

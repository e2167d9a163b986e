/*
 * Message list response, generic over any BaseMessageApiModel such as SentMessageApiModel, plus a
 * flag saying whether sending is allowed.
 */
using System.Collections.Generic;

namespace NordaTia.Api.Models.Message
{
    public class MessagesApiModel<TMessageModel>
        where TMessageModel : BaseMessageApiModel
    {
        public IEnumerable<TMessageModel> Messages { get; set; }
        public bool SendMessageAllowed { get; set; }
    }
}

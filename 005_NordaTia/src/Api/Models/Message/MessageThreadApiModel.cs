/*
 * Message thread: header fields taken from the first message (business date, importance,
 * recipients), the subject and location, reply settings, and the messages themselves as
 * MessageDetailsApiModel items. InboxMessageIdForReply is nullable and may be absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Message
{
    public class MessageThreadApiModel
    {
        public long? InboxMessageIdForReply { get; set; }
        public DateTime? FirstMessageBusinessDate { get; set; }
        public bool FirstMessageHighImportance { get; set; }
        public string LocationName { get; set; }
        public string MessageSubject { get; set; }
        public bool ReplyMessageEnabled { get; set; }
        public IEnumerable<MessageRecipientApiModel> FirstMessageRecipients { get; set; }
        public bool UserHasAlternativeLocation { get; set; }
        public IEnumerable<MessageDetailsApiModel> Messages { get; set; }
    }
}

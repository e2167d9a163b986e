/*
 * A message thread: its messages in Messages, plus fields that describe the first message
 * (importance, business date, recipients). Further flags tell whether a reply is enabled and
 * whether the user has another location. InboxMessageIdForReply is a long, so it reads zero when
 * unset.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Models.Message
{
    public class MessageThreadModel
    {
        public long InboxMessageIdForReply { get; set; }

        public DateTime? FirstMessageBusinessDate { get; set; }

        public bool FirstMessageHighImportance { get; set; }

        public string LocationName { get; set; }

        public string MessageSubject { get; set; }

        public bool ReplyMessageEnabled { get; set; }

        public bool UserHasAlternativeLocation { get; set; }

        public IEnumerable<RecipientModel> FirstMessageRecipients { get; set; }

        public IEnumerable<MessageDetailsModel> Messages { get; set; }
    }
}

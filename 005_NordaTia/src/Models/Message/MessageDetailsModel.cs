/*
 * One message within a MessageThreadModel, with body text, sender, and whether the current user
 * sent it.
 */
namespace NordaTia.Models.Message
{
    public class MessageDetailsModel : BaseMessageModel
    {
        public bool IsRead { get; set; }

        public string SenderName { get; set; }

        public bool IsSentByCurrentUser { get; set; }

        public string MessageText { get; set; }
    }
}

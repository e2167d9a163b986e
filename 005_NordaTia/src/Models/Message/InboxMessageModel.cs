/*
 * A received message with its sender's name and read flag.
 */
namespace NordaTia.Models.Message
{
    public class InboxMessageModel : BaseMessageModel
    {
        public string SenderName { get; set; }

        public bool IsRead { get; set; }
    }
}

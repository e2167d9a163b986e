/*
 * Result of a send attempt: whether it was sent, by which method and contact, and the minutes to
 * wait before sending again.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.Profile
{
    public class NotificationSettingsResultModel
    {
        public NotificationMethod PreferredMethod { get; set; }

        public bool Sent { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public int MinutesNeedToWaitBeforeNextSending { get; set; }
    }
}

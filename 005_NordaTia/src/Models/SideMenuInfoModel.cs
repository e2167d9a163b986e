/*
 * Data for a side menu: counts of available shifts, worked shifts and unread messages, two link
 * strings, an avatar hash, a message center flag and two flags for verify links.
 */
namespace NordaTia.Models
{
    public class SideMenuInfoModel
    {
        public long AvailableShiftsCount { get; set; }
        public long MyShiftsWorkedCount { get; set; }
        public long UnreadMessagesCount { get; set; }
        public string ConditionOfUseLink { get; set; }
        public string PrivacyNoticeLink { get; set; }
        public bool MessageCenterEnabled { get; set; }
        public string AvatarHash { get; set; }
        public bool VerifyEmailLinkShouldBeDisplayed { get; set; }
        public bool VerifyPhoneLinkShouldBeDisplayed { get; set; }
    }
}

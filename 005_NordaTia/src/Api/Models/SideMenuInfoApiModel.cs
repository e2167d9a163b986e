/*
 * Side menu data: badge counts for available shifts, worked shifts and unread messages, legal
 * links, an avatar hash, and flags that decide which menu entries to show.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models
{
    public class SideMenuInfoApiModel
    {
        public long AvailableShiftsCount { get; set; }
        public long MyShiftsWorkedCount { get; set; }
        public long UnreadMessagesCount { get; set; }
        public string ConditionOfUseLink { get; set; }
        public string PrivacyNoticeLink { get; set; }
        public bool MessageCenterEnabled { get; set; }
        public string AvatarHash { get; set; }
        public bool CoworkersVisible { get; set; }
        public bool VerifyEmailLinkShouldBeDisplayed { get; set; }
        public bool VerifyPhoneLinkShouldBeDisplayed { get; set; }
    }
}

/*
 * Outcome of sending a verification: the method used, whether it was sent, the target email or
 * phone, and an optional wait in minutes before the next send.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class NotificationSettingsResultApiModel
    {
        [JsonProperty("verificationMethod")]
        public NotificationMethod? PreferredMethod { get; set; }
        
        public bool Sent { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public int? MinutesNeedToWaitBeforeNextSending { get; set; }
    }
}

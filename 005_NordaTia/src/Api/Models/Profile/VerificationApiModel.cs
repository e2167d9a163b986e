/*
 * Verification request that chooses a method and a phone number; the nullable expiry flag from
 * verificationSmsExpired may be absent.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class VerificationApiModel
    {
        [JsonProperty("verificationMethod")]
        public NotificationMethod PreferredMethod { get; set; }
        
        [JsonProperty("verificationSmsExpired")]
        public bool? IsVerificationSmsExpired { get; set; }
        
        public string PhoneNumber { get; set; }
    }
}

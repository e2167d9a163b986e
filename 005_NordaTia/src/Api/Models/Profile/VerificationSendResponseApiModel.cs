/*
 * Result of sending a verification, holding the email and SMS sub-results and the method used.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class VerificationSendResponseApiModel
    {
        /// <summary>
        /// The JSON names are sendVerificationEmailResult, sendVerificationSmsResult and
        /// verificationMethod.
        /// </summary>
        [JsonProperty("sendVerificationEmailResult")]
        public EmailVerificationApiModel EmailVerificationResult { get; set; }
        
        [JsonProperty("sendVerificationSmsResult")]
        public SMSVerificationApiModel SMSVerificationResult { get; set; }
        
        [JsonProperty("verificationMethod")]
        public NotificationMethod PreferredMethod { get; set; }
    }
}

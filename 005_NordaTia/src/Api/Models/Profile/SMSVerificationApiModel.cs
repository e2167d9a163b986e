/*
 * Result of sending an SMS verification; the wait before resending is a string read from
 * minutesNeedToWaitBeforeResending.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class SMSVerificationApiModel
    {
        public string PhoneNumber { get; set; }

        [JsonProperty("minutesNeedToWaitBeforeResending")]
        public string MinutesBeforeResending { get; set; }
    }
}

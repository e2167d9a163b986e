/*
 * Carries a verification code, sent under the JSON name tokenValue.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class CodeVerificationApiModel
    {
        [JsonProperty("tokenValue")]
        public string Code { get; set; }
    }
}

/*
 * Avatar request keyed by account id and hash, bound to lower-case JSON keys.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.EmployeeList
{
    public class EmployeeAvatarRequestApiModel
    {
        [JsonProperty("accountId")]
        public int AccountId { get; set; }
        [JsonProperty("hash")]
        public string Hash { get; set; }
    }
}

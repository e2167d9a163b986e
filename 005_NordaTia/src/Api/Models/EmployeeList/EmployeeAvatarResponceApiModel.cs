/*
 * Avatar response: the request's accountId and hash, plus the avatar string and a changed flag.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.EmployeeList
{
    public class EmployeeAvatarResponceApiModel : EmployeeAvatarRequestApiModel
    {
        [JsonProperty("avatar")]
        public string Avatar { get; set; }
        [JsonProperty("changed")]
        public bool Changed {get; set; }
    }
}

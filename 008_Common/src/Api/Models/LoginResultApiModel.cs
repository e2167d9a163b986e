/*
 * Login response: an optional list of locations to choose from, the session state and the server's
 * short version string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Common.Api.Models
{
    public class LoginResultApiModel : BaseResultApiModel
    {
        public List<LoginLocationApiModel> LoginLocations { get; set; }

        public ApiSessionState SessionState { get; set; }

        public string ApplicationShortVersion { get; set; }
        
        /// <summary>
        /// Not serialized; true whenever the server sent a location list, even an empty one.
        /// </summary>
        [JsonIgnore]
        public bool HasMultipleLocations
        {
            get { return LoginLocations != null; }
        }
    }
}

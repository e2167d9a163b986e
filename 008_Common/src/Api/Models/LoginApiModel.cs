/*
 * Login request body. The constructor fills app key fields that callers cannot set and stamps the
 * request with the current UTC time in ticks.
 */
using System;

namespace Common.Api.Models
{
    public class LoginApiModel
    {
        public LoginApiModel()
        {
            AppKeyId = "YOUR_APP_KEY_ID";
            AppKey = "YOUR_APP_KEY";
            RequestTimestamp = DateTime.UtcNow.Ticks;
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string AppKeyId { get; private set; }

        public string AppKey { get; private set; }

        public long RequestTimestamp { get; set; }
    }
}

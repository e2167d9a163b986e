/*
 * Verification state: preferred method, phone number and whether the verification SMS has expired.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.Profile
{
    public class VerificationModel
    {
        public NotificationMethod PreferredMethod { get; set; }

        public bool IsVerificationSmsExpired { get; set; }

        public string PhoneNumber { get; set; }
    }
}

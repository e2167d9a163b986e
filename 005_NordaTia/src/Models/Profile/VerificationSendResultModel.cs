using NordaTia.Models.Enums;

namespace NordaTia.Models.Profile
{
    /// <summary>
    /// Contains result of the sending verification code. Used for the start of verification process.
    /// </summary>
    public class VerificationSendResultModel
    {
        public EmailVerificationResultModel EmailVerificationResult { get; set; }
        public SMSVerificationResultModel SMSVerificationResult { get; set; }
        public NotificationMethod PreferredMethod { get; set; }
    }
    public class EmailVerificationResultModel
    {
        public string Email { get; set; }
    }
    public class SMSVerificationResultModel
    {
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Kept as a string, unlike the int minutes in NotificationSettingsResultModel; parse it
        /// before doing any arithmetic.
        /// </summary>
        public string MinutesBeforeResending { get; set; }
    }
}

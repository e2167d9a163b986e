/*
 * Logs a phone verification outcome. The event name keeps only the broad result (Success, Failed
 * or Resend), and the label carries the detail, so FailedExpired reports as
 * "PhoneVerificationFailed" labelled "Expired".
 */
using System;

namespace NordaTia.Analytics
{
    public class PhoneVerificationEvent : BaseEvent
    {
        /// <summary>
        /// Bit 32 marks success and bit 64 marks failure, and the low bits tell the detail apart,
        /// so FailedInvalid is 64 + 2 = 66.
        /// </summary>
        [Flags]
        public enum Status
        {
            Resend = 0,

            Success = 32,
            Failed = 64,

            SuccessAlreadyVerified = 33,
            FailedAttemptsLimit = 65,
            FailedInvalid = 66,
            FailedExpired = 67
        }

        private readonly Status _status;

        public PhoneVerificationEvent(Status status)
            : base($"PhoneVerification{GetStatusString(status)}")
        {
            _status = status;
        }

        public override string GetLabel()
        {
            switch (_status)
            {
                case Status.SuccessAlreadyVerified: return "AlreadyVerified";
                case Status.FailedAttemptsLimit: return "AttemptsLimit";
                case Status.FailedInvalid: return "Invalid";
                case Status.FailedExpired: return "Expired";
                default: return string.Empty;
            }
        }

        private static string GetStatusString(Status status)
        {
            // Success is tested first, so 33 maps to "Success"; Resend (0) matches neither bit and
            // falls through to the last return.
            if (status.HasFlag(Status.Success))
            {
                return "Success";
            }

            if (status.HasFlag(Status.Failed))
            {
                return "Failed";
            }

            return "Resend";
        }
    }
}

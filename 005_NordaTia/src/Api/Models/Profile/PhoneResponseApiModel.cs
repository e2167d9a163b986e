/*
 * Reports whether a verification SMS was sent.
 */
namespace NordaTia.Api.Models.Profile
{
    public class PhoneResponseApiModel
    {
        public bool VerificationSMSSent { get; set; }
    }
}

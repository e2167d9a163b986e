/*
 * Response that holds a phone number after code verification.
 */
namespace NordaTia.Api.Models.Profile
{
    public class CodeVerificationResponseApiModel
    {
        public string PhoneNumber { get; set; }
    }
}

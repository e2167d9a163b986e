/*
 * Email address in the result of sending an email verification.
 */
namespace NordaTia.Api.Models.Profile
{
    public class EmailVerificationApiModel
    {
        public string Email { get; set; }
    }
}

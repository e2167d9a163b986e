/*
 * Marks login failures and passes the message to the ServiceApiException base.
 */
namespace Common.Api.Exceptions
{
    public class LoginServiceException : ServiceApiException
    {
        public LoginServiceException(string message) : base(message)
        {
        }
    }
}

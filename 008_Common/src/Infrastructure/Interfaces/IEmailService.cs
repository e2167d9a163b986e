/*
 * Sends an email and returns a bool; the attachment name and bytes default to null.
 */
namespace Common.Infrastructure.Interfaces
{
	public interface IEmailService
	{
		bool SendEmail(string subject, string body, string attachmentName = null, byte[] attachment = null);
	}
}

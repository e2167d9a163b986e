/*
 * Opens the device's phone dialer, email composer or SMS composer for one address through
 * Xamarin.Essentials. Every exception is caught and written to the console, so callers never see a
 * failure and get no result back.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ComunicationHelper
    {
        public static void OpenPhoneDialog(string phone)
        {
            try
            {
                PhoneDialer.Open(phone);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ex in ComunicationHelper, message: " + ex.Message);
            }
        }

        public async static Task OpenEmailCliestAsync(string to)
        {
            try
            {
                // The message carries only the single recipient, with no subject or body set.
                var message = new EmailMessage
                {
                    To = new System.Collections.Generic.List<string>() { to }
                };

                await Email.ComposeAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ex in ComunicationHelper, message: " + ex.Message);
            }
        }

        public async static Task OpenSmsClientAsync(string phone)
        {
            try
            {
                // The SMS composer opens with an empty body, addressed to the single number.
                var message = new SmsMessage(string.Empty, new[] { phone });
                await Sms.ComposeAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ex in ComunicationHelper, message: " + ex.Message);
            }
        }
    }
}

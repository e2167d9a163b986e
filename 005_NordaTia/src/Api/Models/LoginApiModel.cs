/*
 * Carries the login name and password to the server. Device metadata and the push-notification
 * preference are captured once, in the constructor, through the Xamarin.Forms dependency service.
 */
using Common.Infrastructure.Services.Interfaces;
using Xamarin.Forms;

namespace NordaTia.Api.Models
{
    public class LoginApiModel
    {
        /// <summary>
        /// User name
        /// </summary>
        public string Login { get; }

        /// <summary>
        /// User password
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// Additional information
        /// </summary>
        public MetadataApiModel Metadata { get; }

        public bool PushNotificationsEnabled { get; }

        public LoginApiModel(string login, string password)
        {
            Login = login;
            Password = password;
            // If the notification service returns no setting (IsEnabled is null), the login
            // reports push notifications as enabled.
            PushNotificationsEnabled = DependencyService.Get<INotificationService>()
                .GetSettings()
                .IsEnabled ?? true;
            Metadata = new MetadataApiModel();
        }
    }
}

using Common;
using Xamarin.Forms;

namespace NordaTia.Api.Models
{
    /// <summary>
    /// Device and app details sent with login; every value is read once in the constructor.
    /// </summary>
    public class MetadataApiModel
    {
        public MetadataApiModel()
        {
            // The device info service may be absent, in which case the version fields stay null.
            var deviceInfoService = DependencyService.Get<Common.Infrastructure.Interfaces.IDeviceInfoService>();
            // Application name
            ApplicationName = BaseAppSettings.ApplicationName;
            // Application Version
            ApplicationVersion = deviceInfoService?.GetApplicationVersion();
            // Platform OS
            DevicePlatform = Device.RuntimePlatform.ToUpper();
            // Platform OS Version
            DevicePlatformVersion = deviceInfoService?.GetDeviceOSVersion();
            // FCM token
            FirebaseCloudMessagingToken = BaseAppSettings.Instance.PreviousFCMToken = Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.Token;
        }

        /// <summary>
        /// Application name
        /// </summary>
        public string ApplicationName { get; }

        /// <summary>
        /// Application version
        /// </summary>
        public string ApplicationVersion { get; }

        /// <summary>
        /// Device platform
        /// </summary>
        public string DevicePlatform { get; }

        /// <summary>
        /// Device platform version
        /// </summary>
        public string DevicePlatformVersion { get; }

        /// <summary>
        /// Firebase token for push notifications
        /// </summary>
        public string FirebaseCloudMessagingToken { get; }
    }
}

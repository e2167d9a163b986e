/*
 * Forces a client update when a service result carries server error code 15. It shows an alert
 * through the main thread, then opens the store page for the current platform, and finally logs
 * the user out.
 */
using System.Threading.Tasks;
using Common;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Services.Interfaces;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.Managers
{
    public class UpdateAppManager
    {
        private const string AppStoreUrl = "https://apps.apple.com/us/app/syrofen-mobile/idYOUR_APP_STORE_ID?mt=8";

        private const string PlayMarketAppId = "details?id=YOUR_PACKAGE_NAME";

        protected INotificationService NotificationService { get; } = DependencyService.Get<INotificationService>();

        public static bool IsUpdateNecessary(ServiceResult result)
        {
            return result?.Error?.ServerErrorCode == 15;
        }

        public async Task UpdateApp()
        {
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await BaseApp.NavPage.DisplayAlert(Labels.AppUpdateAlert, Labels.NewVersionReleasedError, Labels.DownloadSyroFen)
                        .ConfigureAwait(false);
                })
                .ConfigureAwait(false);

            if (Device.RuntimePlatform == Device.iOS)
            {
                NotificationService.OpenUrl(AppStoreUrl);
            }
            else
            {
                try
                {
                    NotificationService.OpenUrl($"market://{PlayMarketAppId}");
                }
                catch
                {
                    NotificationService.OpenUrl($"http://play.google.com/store/apps/{PlayMarketAppId}");
                }
            }

            // Logout runs after the store link is opened, so the user must sign in again after
            // updating.
            BaseApp.LogOut();
        }
    }
}

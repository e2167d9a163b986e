/*
 * Handles Android notification tasks through the application context. It initializes the Firebase
 * push plugin, reports whether notifications are enabled, opens the app's settings page chosen by
 * API level, opens URLs and clears posted notifications. Intents are started from the current
 * activity, and nothing happens when there is none.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.Services.Interfaces;
using Plugin.FirebasePushNotification;
using Application = Android.App.Application;
using Uri = Android.Net.Uri;

namespace Common.Droid.DependencyService
{
    public class NotificationService : INotificationService
    {
        private Context _context => Application.Context;

        public void Initialize()
        {
            FirebasePushNotificationManager.Initialize(_context, false, true, true);
        }

        public NotificationSettings GetSettings()
        {
            // While notifications are disabled, Types is left at its default; enabled settings
            // report NotificationType.Default.
            var settings = new NotificationSettings {IsEnabled = false};
            if (NotificationManagerCompat.From(_context).AreNotificationsEnabled())
            {
                settings = new NotificationSettings {IsEnabled = true, Types = NotificationType.Default};
            }

            return settings;
        }

        public void OpenSystemSettings()
        {
            Intent intent;

            // From Android 8.0, the app's own notification settings page is opened, named by the
            // package extra and started as a new task.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O) // Android 8.0
            {
                // open notification settings
                intent = new Intent(Android.Provider.Settings.ActionAppNotificationSettings)
                    .AddFlags(ActivityFlags.NewTask)
                    .PutExtra(Android.Provider.Settings.ExtraAppPackage, _context.PackageName);
            }
            else if (Build.VERSION.SdkInt >= BuildVersionCodes.Gingerbread) // Android 2.3
            {
                // From 2.3 up to 7.1, the app details screen is opened through a "package:" URI.
                intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings)
                    .SetData(Uri.FromParts("package", _context.PackageName, null));
            }
            else // Android 2.2 (unsupported)
            {
                // Older versions get only the general application settings list.
                intent = new Intent(Android.Provider.Settings.ActionApplicationSettings);
            }
            MainApplication.GetCurrentActivity()?.StartActivity(intent);
        }

        public void OpenUrl(string url)
        {
            // Uri.Parse does not validate the string; if no app handles the resulting URI,
            // StartActivity throws ActivityNotFoundException.
            var uri = Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            MainApplication.GetCurrentActivity()?.StartActivity(intent);
        }

        public void CancelAllNotifications()
        {
            var notificationManager = _context.GetSystemService(Context.NotificationService) as Android.App.NotificationManager;
            // CancelAll removes only notifications posted by this app.
            notificationManager?.CancelAll();
        }
    }
}

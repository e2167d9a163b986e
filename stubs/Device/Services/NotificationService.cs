// Stands in for Common.Droid.DependencyService.NotificationService (001_Common/src/Droid), which
// initializes Firebase push (here: the token of the push stand-in), reads Android's notification setting, opens system settings and URLs
// through intents: here notifications are enabled, nothing arrives, and OpenUrl / OpenSystemSettings
// are printed and recorded (Phone.OpenedUrls) instead of starting an activity.
using System;
using Common.Infrastructure.Services.Interfaces;
using Plugin.FirebasePushNotification;

namespace NordaTia.StandIns
{
	public class NotificationService : INotificationService
	{
		public void Initialize()
		{
			Console.WriteLine("[notifications] push initialized, token " + CrossFirebasePushNotification.Current.Token);
		}

		public NotificationSettings GetSettings()
		{
			return new NotificationSettings { IsEnabled = true, Types = NotificationType.All };
		}

		public void OpenSystemSettings()
		{
			Phone.RecordOpenedUrl("settings:app-notifications", "INotificationService.OpenSystemSettings");
		}

		public void OpenUrl(string url)
		{
			Phone.RecordOpenedUrl(url, "INotificationService.OpenUrl");
		}

		public void CancelAllNotifications()
		{
			Console.WriteLine("[notifications] all notifications cancelled");
		}
	}
}

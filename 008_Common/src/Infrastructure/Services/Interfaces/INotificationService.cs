/*
 * Notification service: initialize, read settings, open system settings or a URL, and cancel all
 * notifications.
 */
namespace Common.Infrastructure.Services.Interfaces
{
  public interface INotificationService
  {
    void Initialize();

    NotificationSettings GetSettings();

    void OpenSystemSettings();

    void OpenUrl(string url);

    void CancelAllNotifications();
  }
}

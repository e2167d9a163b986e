/*
 * Holds a notification enabled flag, which can be null, together with the notification types it
 * applies to.
 */
namespace Common.Infrastructure.Services.Interfaces
{
    public struct NotificationSettings
    {
        public bool? IsEnabled { get; set; }

        public NotificationType Types { get; set; }
    }
}

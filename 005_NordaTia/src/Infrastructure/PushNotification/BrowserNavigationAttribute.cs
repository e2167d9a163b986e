/*
 * Marks a push notification type that has no target page type, passing fixed numeric routing
 * arguments to the base.
 */
using Common.Infrastructure.PushNotification;

namespace NordaTia.Infrastructure.PushNotification
{
    public class BrowserNavigationAttribute : NavigationPageAttribute
    {
        public BrowserNavigationAttribute() : base(null, 0, 5)
        {
        }
    }
}

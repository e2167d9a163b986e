/*
 * Marks a push notification type that routes to no specific page and passes no further routing
 * arguments.
 */
using Common.Infrastructure.PushNotification;

namespace NordaTia.Infrastructure.PushNotification
{
    public class GenericNavigationAttribute : NavigationPageAttribute
    {
        public GenericNavigationAttribute() : base(null)
        {
        }
    }
}

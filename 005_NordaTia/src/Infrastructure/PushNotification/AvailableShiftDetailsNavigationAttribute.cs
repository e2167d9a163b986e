/*
 * Routes a push notification type to the available shift details page, passing fixed numeric
 * routing arguments to the base navigation attribute.
 */
using Common.Infrastructure.PushNotification;
using NordaTia.Pages.AvailableShiftDetails;

namespace NordaTia.Infrastructure.PushNotification
{
    public class AvailableShiftDetailsNavigationAttribute : NavigationPageAttribute
    {
        public AvailableShiftDetailsNavigationAttribute() : base(typeof(AvailableShiftDetailsPage), 1, 3)
        {
        }
    }
}

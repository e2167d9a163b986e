/*
 * Routes a push notification to the master-detail page, with the availability page state built
 * from the notification arguments by the shared routing helper.
 */
using Common.Infrastructure.PushNotification;
using NordaTia.Pages.Master;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MyTimeAvailabilityNavigationAttribute : NavigationPageAttribute
    {
        public MyTimeAvailabilityNavigationAttribute() :
            base(typeof(MasterDetailPage))
        {
            CustomPageStateFunc = NavigationRouting.GetMyTimeAvailabilityPageState;
        }
    }
}

/*
 * Routes a push notification to the master-detail page, with the time-off page state built from
 * the notification arguments by the shared routing helper.
 */
using Common.Infrastructure.PushNotification;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MyTimeTimeOffNavigationAttribute : NavigationPageAttribute
    {
        public MyTimeTimeOffNavigationAttribute() :
            base(typeof(NordaTia.Pages.Master.MasterDetailPage))
        {
            CustomPageStateFunc = NavigationRouting.GetMyTimeTimeOffPageState;
        }
    }
}

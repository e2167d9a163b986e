/*
 * Routes a push notification to the profile page within the master-detail page, using the shared
 * master-page state builder without a custom state factory.
 */
using Common.Infrastructure.PushNotification;
using NordaTia.Pages.Master;
using NordaTia.Pages.MyProfile;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MyProfileNavigationAttribute : NavigationPageAttribute
    {
        public MyProfileNavigationAttribute() : base(typeof(MasterDetailPage))
        {
            CustomPageStateFunc = NavigationRouting.GetMasterPageState<MyProfilePage>;
        }
    }
}

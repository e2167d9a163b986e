/*
 * Routes a push notification to the shifts-worked page inside the master-detail page, selecting
 * the profile menu item and the more-screens tab.
 */
using Common.Infrastructure.PushNotification;
using NordaTia.Pages.Master;
using NordaTia.Pages.MyShiftsWorked;
using NordaTia.ViewModels;
using NordaTia.ViewModels.MyShiftsWorked;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MyShiftsWorkedNavigationAttribute : NavigationPageAttribute
    {
        public MyShiftsWorkedNavigationAttribute() : base(typeof(MasterDetailPage), (int) MasterPageNavigationItem.MyProfile, (int) TabBarNavigationItem.MoreScreens)
        {
            CustomPageStateFunc = args => NavigationRouting.GetMasterPageState<MyShiftsWorkedPage>(args,
                (a) =>
                {
                    // Null arguments throw. Otherwise the first argument is cast to DateTime and
                    // used as the current date of the week page's state, so any other type fails
                    // the cast.
                    if (a == null)
                    {
                        throw new System.ArgumentNullException(nameof(args), nameof(MyShiftsWorkedNavigationAttribute));
                    }

                    return new BaseWeekPage<MyShiftsWorkedViewModel>.State()
                    {
                        CurrentDate = (System.DateTime) a[0]
                    };
                });
        }
    }
}

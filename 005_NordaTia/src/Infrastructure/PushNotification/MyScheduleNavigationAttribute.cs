/*
 * Routes a push notification to the schedule page inside the master-detail page, selecting the
 * schedule's side menu and tab items.
 */
using Common.Infrastructure.PushNotification;
using NordaTia.Enums;
using NordaTia.Pages.Master;
using NordaTia.Pages.MySchedule;
using NordaTia.ViewModels;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MyScheduleNavigationAttribute : NavigationPageAttribute
    {
        public MyScheduleNavigationAttribute() : base(typeof(MasterDetailPage), (int) MasterPageNavigationItem.MySchedule,
            (int) TabBarNavigationItem.MySchedule)
        {
            CustomPageStateFunc = args =>
                NavigationRouting.GetMasterPageState<MySchedulePage>(args, a =>
                {
                    // Null arguments throw. Otherwise the first argument is cast to DateTime and
                    // opens the schedule at that date, so a value of any other type fails the
                    // cast.
                    if (a == null)
                    {
                        throw new System.ArgumentNullException(nameof(args), nameof(MyScheduleNavigationAttribute));
                    }

                    return new MySchedulePage.State()
                    {
                        CurrentDate = (System.DateTime) a[0]
                    };
                });
        }
    }
}

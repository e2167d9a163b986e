/*
 * Routes a push notification to the available shifts page inside the master-detail page, selecting
 * its side menu and tab items.
 */
using System;
using Common.Infrastructure.PushNotification;
using NordaTia.Pages.AvailableShifts;
using NordaTia.Pages.Master;
using NordaTia.ViewModels;

namespace NordaTia.Infrastructure.PushNotification
{
    public class AvailableShiftsNavigationAttribute : NavigationPageAttribute
    {
        public AvailableShiftsNavigationAttribute() : base(typeof(MasterDetailPage), (int) MasterPageNavigationItem.AvailableShifts, (int) TabBarNavigationItem.AvailableShifts)
        {
            CustomPageStateFunc = (args) => NavigationRouting.GetMasterPageState<AvailableShiftsPage>(args,
                (a) =>
            {
                // Null arguments throw. Otherwise the first argument must be a DateTime, which
                // becomes the page's current date, and any other type fails the cast.
                if (a == null)
                {
                    throw new ArgumentNullException(nameof(args), nameof(AvailableShiftsNavigationAttribute));
                }

                return new AvailableShiftsPage.State()
                {
                    CurrentDate = (DateTime) a[0]
                };
            });
        }
    }
}

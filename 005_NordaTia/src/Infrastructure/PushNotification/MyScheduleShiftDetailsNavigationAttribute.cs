using System;
using System.Globalization;
using Common.Infrastructure.PushNotification;
using NordaTia.Enums;
using NordaTia.Pages.ShiftDetails;
using NordaTia.ViewModels;
using NordaTia.ViewModels.ShiftDetails;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MyScheduleShiftDetailsNavigationAttribute : NavigationPageAttribute
    {
        /// <summary>
        /// Shift details open over the schedule, on the shift of SCHEDULE_SHIFT_ID, with the
        /// schedule given as the source of the action.
        /// </summary>
        public MyScheduleShiftDetailsNavigationAttribute() : base(typeof(ShiftDetailsPage), (int) MasterPageNavigationItem.ShiftDetails, (int) PushNotificationArgument.SCHEDULE_SHIFT_ID)
        {
            // The first argument may come as a string or a number; invariant culture keeps parsing
            // the same on every device locale.
            CustomPageStateFunc = (args) => new ShiftDetailsPage.PageState()
            {
                ShiftId = Convert.ToInt64(args[0], CultureInfo.InvariantCulture),
                ActionSource = MenuActionSource.MySchedule
            };
        }
    }
}

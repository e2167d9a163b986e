/*
 * Routes an action's result message to the screen that started it, by writing a static message
 * property on that screen's view model.
 */
using System;
using NordaTia.Enums;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.MyTime.Calendar;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ShiftActionsHelper
    {
        /// <summary>Sets a Toast message to the calendar based on the action source</summary>
        public static void SetToastMessage(MenuActionSource actionSource, string message)
        {
            switch (actionSource)
            {
                case MenuActionSource.MySchedule:
                    MyScheduleViewModel.ToastMessage = message;
                    break;

                case MenuActionSource.MyTimeCalendar:
                    CalendarTabViewModel.ActionResultMessage = message;
                    break;

                // Any source other than My Schedule or the My Time calendar throws
                // NotImplementedException.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}

namespace NordaTia.Infrastructure.PushNotification
{
    /// <summary>
    /// The NavigationPageAttribute argument of a push-notification route: the
    /// PushNotificationArgument whose payload value becomes the page state. The schedule, the
    /// available shifts and the shifts worked (more screens) open on the week of WEEK_END_DATE.
    /// </summary>
    public enum TabBarNavigationItem
    {
        AvailableShifts = (int) PushNotificationArgument.WEEK_END_DATE,
        MySchedule = (int) PushNotificationArgument.WEEK_END_DATE,
        MoreScreens = (int) PushNotificationArgument.WEEK_END_DATE
    }
}

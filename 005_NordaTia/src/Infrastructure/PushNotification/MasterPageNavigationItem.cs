namespace NordaTia.Infrastructure.PushNotification
{
    /// <summary>
    /// The NavigationPageAttribute page index of a push-notification route: the page's depth in
    /// the restored stack (BasePushNotificationManager puts the highest index on top). The side
    /// menu pages open in the master page at the root; shift details go on top of it, at the
    /// same depth as the 1 that AvailableShiftDetails and MessageDetails pass.
    /// </summary>
    public enum MasterPageNavigationItem
    {
        AvailableShifts = 0,
        MySchedule = 0,
        MyProfile = 0,
        ShiftDetails = 1
    }
}

namespace NordaTia.Messages.Shift
{
    /// <summary>
    /// The toasts that the available-shifts list shows after an action on the details page: the
    /// same texts as the list's own actions (Resources.Multilingual.Messages).
    /// </summary>
    public static class Constants
    {
        public static string ShiftRequestCancelledMessage => Resources.Multilingual.Messages.AvailableShiftCancelPickUpSuccess;

        public static string ShiftRequestDeniedMessage => Resources.Multilingual.Messages.AvailableShiftSwapDenySuccess;

        public static string ShiftRequestPickedUpMessage => Resources.Multilingual.Messages.AvailableShiftPickUpSuccess;
    }
}

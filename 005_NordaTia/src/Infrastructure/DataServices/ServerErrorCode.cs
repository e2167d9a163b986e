namespace NordaTia.Infrastructure.DataServices
{
    /// <summary>
    /// Server error codes ("EP-&lt;n&gt;", read as ServiceResult.Error.ServerErrorCode) that callers
    /// act on themselves instead of only showing the message.
    /// </summary>
    public enum ServerErrorCode
    {
        /// <summary>
        /// No app subscription: the unsubscribed page opens (AppSubscriptionService).
        /// </summary>
        AppUnsubscribed = 14,

        /// <summary>
        /// A newer app version is required (UpdateAppManager).
        /// </summary>
        UpdateRequired = 15,

        /// <summary>
        /// The account may not log in to the app (login opens the inappropriate-account page).
        /// </summary>
        InappropriateAccount = 16,

        /// <summary>
        /// The current password given to change the password is wrong.
        /// </summary>
        CurrentPasswordIsIncorrect = 26
    }
}

// Stand-in for Plugin.FirebasePushNotification, which no registry serves here: the phone has a
// push token and raises OnTokenRefresh when a new one is handed in; no push reaches it.
using System;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) => Token = token;

        public string Token { get; }
    }

    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);

    public interface IFirebasePushNotification
    {
        string Token { get; }

        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationStandIn();
    }

    public class FirebasePushNotificationStandIn : IFirebasePushNotification
    {
        public string Token { get; private set; } = Guid.NewGuid().ToString("N");

        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        /// <summary>What the phone's push service does when it issues a new token.</summary>
        public void RefreshToken(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }
    }
}

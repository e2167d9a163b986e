// Stand-in for Plugin.FirebasePushNotification, which no registry serves here: the phone has a
// push token and raises OnTokenRefresh when a new one is handed in; no push reaches it, but a
// notification the user taps (OpenNotification, a test's call) raises OnNotificationOpened with its data.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) => Token = token;

        public string Token { get; }
    }

    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data) => Data = data;

        public IDictionary<string, object> Data { get; }
    }

    public delegate void FirebasePushNotificationResponseEventHandler(object source, FirebasePushNotificationResponseEventArgs e);

    public interface IFirebasePushNotification
    {
        string Token { get; }

        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        event FirebasePushNotificationResponseEventHandler OnNotificationOpened;
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationStandIn();
    }

    public class FirebasePushNotificationStandIn : IFirebasePushNotification
    {
        public string Token { get; private set; } = Guid.NewGuid().ToString("N");

        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        public event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        /// <summary>What the phone's push service does when it issues a new token.</summary>
        public void RefreshToken(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        /// <summary>What the plugin does when the user taps a notification with this data.</summary>
        public void OpenNotification(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }
    }
}

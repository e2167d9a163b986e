/*
 * Android side of the shared analytics service. App Center is started with its Analytics and
 * Crashes modules, and Firebase needs no extra setup step here. Events, screen names and user
 * properties go to the Firebase instance obtained from the activity that CrossCurrentActivity
 * currently holds. The base class decides when these overrides run.
 */
using Android.App;
using Android.OS;
using Common.Analytics;
using Common.Infrastructure.CommonConstants;
using Common.Infrastructure.Interfaces;
using Firebase.Analytics;
using Firebase;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.CurrentActivity;
using Application = Android.App.Application;
using AAnalytics = Microsoft.AppCenter.Analytics.Analytics;

namespace Common.Droid.DependencyService;

public class AnalyticsService : Services.AnalyticsService
{
    /// <summary>
    /// Read again on each access; it fails if no activity has been recorded by the lifecycle
    /// callbacks yet.
    /// </summary>
    private Activity MainActivity => CrossCurrentActivity.Current.Activity;

    private Application Application => CrossCurrentActivity.Current.Activity.Application;

    public override void SetUserProperty(string name, string value)
    {
        FirebaseAnalytics.GetInstance(MainActivity).SetUserProperty(name, value);
    }

    protected override void InitializeAppCenterAnalytics(string analyticsAppId)
    {
        AppCenter.Start(analyticsAppId,
            typeof(AAnalytics),
            typeof(Crashes));
    }

    protected override void InitializeFirebaseAnalytics()
    {
    }

    protected override void SendFirebaseAnalyticsEvent(AnalyticsEvent analyticsEvent)
    {
        var properties = analyticsEvent.GetProperties();
        var bundle = new Bundle();
        // Every event carries Label and Value parameters. The property loop after them writes into
        // the same Bundle, so a property key of "Label" or "Value" replaces these entries with the
        // property's string.
        bundle.PutString("Label", analyticsEvent.GetLabel());
        bundle.PutLong("Value", analyticsEvent.GetValue());
        foreach (var key in properties.Keys)
        {
            bundle.PutString(key, properties[key]);
        }
        FirebaseAnalytics.GetInstance(MainActivity).LogEvent(analyticsEvent.Name, bundle);
    }

    protected override void TrackScreenFirebaseAnalytics(string screenName)
    {
        FirebaseAnalytics.GetInstance(MainActivity).SetCurrentScreen(MainActivity, screenName, null);
    }
}

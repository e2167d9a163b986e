/*
 * Android Application subclass that registers itself for activity lifecycle callbacks. On activity
 * create, start and resume it records that activity in CrossCurrentActivity, so GetCurrentActivity
 * and the plugin both return the most recent one. The other callbacks do nothing.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;

namespace Common.Droid;

[Application]
public class MainApplication(IntPtr handle, JniHandleOwnership transer) : Application(handle, transer), Application.IActivityLifecycleCallbacks
{
    /// <summary>
    /// Returns the activity the callbacks last recorded. Pause, stop and destroy do not clear it,
    /// so it can be an activity that has already gone away.
    /// </summary>
    public static Activity GetCurrentActivity()
    {
        return CrossCurrentActivity.Current.Activity;
    }

    public override void OnCreate()
    {
        base.OnCreate();
        // Registering here means every activity created from then on is tracked.
        RegisterActivityLifecycleCallbacks(this);
    }

    public override void OnTerminate()
    {
        base.OnTerminate();
        UnregisterActivityLifecycleCallbacks(this);
    }

    public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
    {
        CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivityDestroyed(Activity activity)
    {
    }

    public void OnActivityPaused(Activity activity)
    {
    }

    public void OnActivityResumed(Activity activity)
    {
        CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
    {
    }

    public void OnActivityStarted(Activity activity)
    {
        CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivityStopped(Activity activity)
    {
    }
}

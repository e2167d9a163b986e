/*
 * Shared Android startup for a Xamarin.Forms app. OnCreate records the personal folder path on
 * BaseApp, lets the subclass initialize Forms, hides the title bar, checks Google Play Services,
 * starts analytics with the subclass's App Center id and then lets the subclass load the
 * application. Permission results go to the Permissions plugin, and low-memory warnings are
 * reported to analytics. Each resume pushes the device's 24-hour clock setting into the current
 * BaseApp. Subclasses supply the id and the two abstract steps.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.InputMethods;
using Common.Analytics;
using Common.Resources.Multilingual;
using Common.Services;
using Plugin.Permissions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using Environment = System.Environment;
using PermissionsImplementation = Plugin.Permissions.PermissionsImplementation;

namespace Common.Droid;

public abstract class BaseMainActivity : FormsAppCompatActivity
{
    protected abstract string AppCenterId { get; }

    /// <summary>
    /// Cast of the current Forms application; it throws InvalidCastException if that application is
    /// not a BaseApp.
    /// </summary>
    protected BaseApp App => (BaseApp)Xamarin.Forms.Application.Current;

    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
    {
        // Results are handed to the Permissions plugin so its pending permission requests can
        // complete; the base implementation is not called.
        PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
    }

    public override void OnLowMemory()
    {
        base.OnLowMemory();
        AnalyticsService.Instance.TrackEvent(new MemoryWarningEvent());
        Log.Debug(nameof(BaseMainActivity) + "." + nameof(OnLowMemory), "ReceiveMemoryWarning");
    }

    public void HideSoftKeyboard(IBinder windowToken)
    {
        // Runs on the UI thread, so callers on any thread can use it; if the input method service
        // is missing, nothing is hidden.
        RunOnUiThread(() => (GetSystemService(InputMethodService) as InputMethodManager)?.HideSoftInputFromWindow(windowToken, 0));
    }

    /// <summary>
    /// Returns true when Play Services is not available. A user-fixable problem
    /// shows a dialog and keeps the activity; any other failure finishes the activity.
    /// </summary>
    public bool IsPlayServicesUnavailable()
    {
        var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
        var isNotAvailable = resultCode != ConnectionResult.Success;
        if (isNotAvailable)
        {
            if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
            {
                var dialog = new AlertDialog.Builder(this)
                    .SetMessage(GoogleApiAvailability.Instance.GetErrorString(resultCode))
                    .SetPositiveButton(CommonLabels.Ok, (_, _) => { })
                    .Create();
                // The OK button has an empty handler, so it only dismisses the dialog; showing
                // goes through RunOnUiThread.
                RunOnUiThread(dialog.Show);
            }
            else
            {
                Log.Debug(nameof(BaseMainActivity) + "." + nameof(IsPlayServicesUnavailable), "This device is not supported: Google Play Services isn't available.");
                Finish();
            }
        }
        else
        {
            Log.Debug(nameof(BaseMainActivity) + "." + nameof(IsPlayServicesUnavailable), "Google Play Services is available.");
        }

        return isNotAvailable;
    }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        // Set before base.OnCreate, so the path is already in place when Forms is initialized and
        // the application is loaded.
        BaseApp.LocalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        base.OnCreate(savedInstanceState);
        InitForms(savedInstanceState);
        Forms.SetTitleBarVisibility(this, AndroidTitleBarVisibility.Never);
        // The return value is ignored: on an unresolvable error the activity is finished, but the
        // remaining startup steps still run.
        IsPlayServicesUnavailable();
        AnalyticsService.Instance.Initialize(AppCenterId);
        LoadApplication();
    }

    protected override void OnResume()
    {
        base.OnResume();
        // Read on every resume, so a change to the system clock format made while the app was in
        // the background reaches the app.
        var is24HourTime = Android.Text.Format.DateFormat.Is24HourFormat(this);
        App.UpdateTimeFormat(is24HourTime);
    }

    protected abstract void LoadApplication();

    protected abstract void InitForms(Bundle? savedInstanceState);
}

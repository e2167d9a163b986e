/*
 * Answers device and app queries from Android build constants, the application context, package
 * info and display metrics. Two methods parse the package version name; for "1.2.3 (45)" the app
 * version is "1.2.3" and the build number is "45". Screen size is given in density-independent
 * units, and font scaling is the ratio of the two display densities.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Common.Infrastructure.Interfaces;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Application = Android.App.Application;

namespace Common.Droid.DependencyService
{
    public class DeviceInfoService : IDeviceInfoService
    {
        /// <summary>
        /// Uses the application context rather than an activity, so it works even when no activity
        /// is current.
        /// </summary>
        private Context _context => Application.Context;

        /// <summary>
        /// True from Android 8.0 (API 26) upward.
        /// </summary>
        public bool IsActualOsVersion => Build.VERSION.SdkInt >= BuildVersionCodes.O;

        public string GetDeviceName()
        {
            return Build.Model;
        }

        public string GetDeviceOSVersion()
        {
            return Build.VERSION.Release;
        }

        public string GetApplicationVersion()
        {
            // Takes the text before the first space: "1.2.3 (45)" gives "1.2.3", and a name
            // without a space is returned whole.
            return GetFullVersion().Split(' ').First();
        }

        public string GetBuildNumber()
        {
            // Splitting "1.2.3 (45)" on both parentheses gives ["1.2.3 ", "45", ""], so index 1 is
            // "45". A name without "(" produces one element, and this line then throws
            // IndexOutOfRangeException.
            return GetFullVersion().Split('(', ')')[1];
        }

        public string GetDeviceId()
        {
            return Settings.Secure.GetString(_context.ContentResolver, Settings.Secure.AndroidId);
        }

        public Xamarin.Forms.Size GetScreenSize()
        {
            var displayMetrics = new DisplayMetrics();
            _context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay.GetMetrics(displayMetrics);
            // Pixels divided by density give dp: 1080 px at density 3 gives 360.
            var width = displayMetrics.WidthPixels / displayMetrics.Density;
            var height = displayMetrics.HeightPixels / displayMetrics.Density;
            return new Xamarin.Forms.Size(width, height);
        }

        public void OpenUri(System.Uri uri)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString()));
            // If no activity is current, nothing is opened.
            MainApplication.GetCurrentActivity()?.StartActivity(intent);
        }

        /// <summary>
        /// ScaledDensity / Density is the user's font scale, for example 3.3 / 3 = 1.1. It falls
        /// back to 1 when no activity or display metrics are available.
        /// </summary>
        public float FontScalingFactor => CrossCurrentActivity.Current?.Activity?.Resources?.DisplayMetrics is { } dm ? dm.ScaledDensity / dm.Density : 1;

        public bool Is24HourFormat => Android.Text.Format.DateFormat.Is24HourFormat(_context);

        private string GetFullVersion()
        {
            return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionName;
        }
    }
}

// Stands in for Common.Droid.DependencyService.DeviceInfoService (001_Common/src/Droid), which reads
// Android's Build, package info, display metrics and settings: here a phone on Android 13 with
// this app at version 1.0.0 (1), the screen of the Xamarin.Essentials DeviceDisplay stand-in, and
// OpenUri printed and recorded (Phone.OpenedUrls) instead of starting a browser.
using System;
using Common.Infrastructure.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordaTia.StandIns
{
	public class DeviceInfoService : IDeviceInfoService
	{
		// As the version name "1.0.0 (1)" of an Android package reads.
		private const string FullVersion = "1.0.0 (1)";

		public bool IsActualOsVersion => true;

		public string GetDeviceName() => "NordaTia stand-in phone";

		public string GetDeviceOSVersion() => "13";

		public string GetApplicationVersion() => FullVersion.Split(' ')[0];

		public string GetBuildNumber() => FullVersion.Split('(', ')')[1];

		// Android's ANDROID_ID: 16 hex digits, the same on every start of this phone.
		public string GetDeviceId() => "5eed0a11d0d0cafe";

		public Size GetScreenSize()
		{
			var display = DeviceDisplay.MainDisplayInfo;
			return new Size(display.Width / display.Density, display.Height / display.Density);
		}

		public void OpenUri(Uri uri) => Phone.RecordOpenedUrl(uri.ToString(), "IDeviceInfoService.OpenUri");

		public float FontScalingFactor => 1;

		public bool Is24HourFormat => true;
	}
}

/*
 * Declares the device and app facts shared code reads: name, OS, app version, build, id, screen
 * size, font scale, clock format, plus opening a URI.
 */
using System;
using Xamarin.Forms;

namespace Common.Infrastructure.Interfaces
{
	public interface IDeviceInfoService
	{
		bool IsActualOsVersion { get; }
		string GetDeviceName();
		string GetDeviceOSVersion();
		string GetApplicationVersion();
		string GetBuildNumber();
		string GetDeviceId();
		Size GetScreenSize();
		float FontScalingFactor { get; }
		void OpenUri(Uri uri);
		bool Is24HourFormat { get; }
	}
}

/*
 * Exposes the running app version and build number from the platform device service, and records
 * the version in settings so a later launch can compare it with LastSavedVersion. All three static
 * initializers run together on first use, so IoC.Container must be ready by then.
 */
using Autofac;
using Common.Enums;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Xamarin.Forms;

namespace Common.Helpers
{
    public static class VersionInfo
    {
        /// <summary>
        /// Read once per process; null when no IDeviceInfoService is registered.
        /// </summary>
        public static string CurrentVersion { get; } = DependencyService.Get<IDeviceInfoService>()?.GetApplicationVersion();

        public static string BuildNumber { get; } = DependencyService.Get<IDeviceInfoService>()?.GetBuildNumber();

        /// <summary>
        /// Read from settings on each access, so it returns the previous launch's version until
        /// SaveCurrentVersion runs.
        /// </summary>
        public static string LastSavedVersion => SettingsService.GetSetting(SettingType.LastApplicationVersion);

        private static Infrastructure.DataServices.Interfaces.ISettingsService SettingsService { get; } = IoC.Container.Resolve<Infrastructure.DataServices.Interfaces.ISettingsService>();

        public static void SaveCurrentVersion()
        {
            SettingsService.SetSetting(SettingType.LastApplicationVersion, CurrentVersion);
        }
    }
}

/*
 * Runs actions at most once per day or week by storing each action's last run date in settings
 * under its own key, and uses this to warn weekly about an unsupported OS. ExecuteAction reads the
 * stored date and, if none is recorded or enough whole days have passed, saves today before
 * awaiting the action.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Common.Enums;
using Common.Extensions;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Xamarin.Forms;
using i18n = Common.Resources.Multilingual.CommonLabels;

namespace Common.Helpers
{
    public static class PeriodicalActionsHelper
    {
        private static ISettingsService SettingsService => IoC.Container.Resolve<ISettingsService>();

        public static async Task CheckOsCompatibilityAsync()
        {
            // The flag is cleared whether or not the alert showed this time, so later calls skip
            // all checks while it stays false.
            if (BaseAppSettings.ShouldCheckOsVersion && DependencyService.Get<IDeviceInfoService>().IsActualOsVersion == false)
            {
                await ExecuteWeeklyAction(SettingType.LastWeeklyActionDateOsUnsupported, async () =>
                {
                    // DisplayAlert must run on the main thread, so the call is marshalled there.
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await BaseApp.NavPage.DisplayAlert(null, string.Format(i18n.UnsupportedOsFormat, BaseAppSettings.ApplicationName), i18n.Ok).ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }).ConfigureAwait(false);

                BaseAppSettings.ShouldCheckOsVersion = false;
            }
        }

        public static async Task ExecuteWeeklyAction(SettingType weeklyEventKey, Func<Task> weeklyAction)
        {
            await ExecuteAction(weeklyEventKey, weeklyAction, 7).ConfigureAwait(false);
        }

        public static async Task ExecuteDailyAction(SettingType dailyEventKey, Func<Task> dailyAction)
        {
            await ExecuteAction(dailyEventKey, dailyAction, 1).ConfigureAwait(false);
        }

        private static async Task ExecuteAction(SettingType eventKey, Func<Task> weeklyAction, int dayCount)
        {
            var lastWeeklyActionDateString = SettingsService.GetJsonSetting<DateTime>(eventKey);

            // Days counts whole calendar days because both values are dates: last run on a Monday
            // and today the following Monday gives 7, so a weekly action fires. A default
            // DateTime, meaning no recorded run, also fires.
            if (lastWeeklyActionDateString == default(DateTime) || (DateTime.Today - lastWeeklyActionDateString).Days >= dayCount)
            {
                // Saving the date before the action runs means an action that fails is not retried
                // until the period passes again.
                SettingsService.SetJsonSetting<DateTime>(eventKey, DateTime.Today);

                await weeklyAction().ConfigureAwait(false);
            }
        }
    }
}

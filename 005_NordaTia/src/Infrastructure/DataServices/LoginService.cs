/*
 * Signs a user in through the server API and, if the server version is supported, records the user
 * locally and applies server-provided settings. It also reports analytics and starts the
 * IRalbeTiaService with a company key. LoginAsync drives the flow: it converts the API result to a
 * ServiceResult, builds a UserModel, and passes both to SaveLoginData, which can turn the result
 * into a failure. LogoutAsync clears shared app-wide state (BaseAppSettings, the side menu avatar
 * and sync timestamps), stops the service and then calls the API. CurrentUser is read back from
 * the local user store on every access.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using AutoMapper;
using Common;
using Common.Analytics;
using Common.Api.Abstract;
using Common.DB.Concrete;
using Common.Enums;
using Common.Extensions;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.Localization.Interfaces;
using Common.Infrastructure.Sync;
using Common.Models;
using Common.Services;
using NordaTia.Api.Models;
using NordaTia.Api.Services;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;
using Version = Core.Models.Version;

namespace NordaTia.Infrastructure.DataServices
{
    public class LoginService : ILoginService
    {
        /// <summary>
        /// Maps a new UserModel on each access from the user the local store last recorded as
        /// logged in; UserDBService.Login in SaveLoginData is the call in this class that changes
        /// that record.
        /// </summary>
        public UserModel CurrentUser => Mapper.Map<UserModel>(UserDBService.GetLastLoggedInUser());

        /// <summary>
        /// Resolved from the IoC container on each access rather than injected through the
        /// constructor.
        /// </summary>
        protected ILocalizationSettings LocalizationSettings => IoC.Container.Resolve<ILocalizationSettings>();

        private UserDBService UserDBService { get; }
        private LocationDBService LocationDBService { get; }
        private LoginApiService LoginApiService { get; }
        private SideMenuService SideMenuService { get; }
        private ISettingsService SettingsService { get; }

        public LoginService(UserDBService userDBService,
                            LocationDBService locationDBService,
                            LoginApiService loginApiService,
                            ISettingsService settingsService,
                            SideMenuService sideMenuService)
        {
            UserDBService = userDBService;
            LocationDBService = locationDBService;
            LoginApiService = loginApiService;
            SettingsService = settingsService;
            SideMenuService = sideMenuService;
        }

        /// <summary>
        /// Returns success only when the API call succeeded and the server version check in
        /// SaveLoginData passed; the plain password is part of the UserModel handed to
        /// UserDBService.Login.
        /// </summary>
        public async Task<ServiceResult<bool>> LoginAsync(string userName, string password, bool rememberMe = false)
        {
            var loginResult = await LoginApiService.LoginAsync(userName, password).ConfigureAwait(false);
            // SaveLoginData later changes this same object, so its Success and Error message
            // reflect the version check and not only the API call.
            var result = loginResult.ToServiceResult<bool>();

            if (loginResult.Success)
            {
                var user = new UserModel
                {
                    UserId = loginResult.Data.AccountId,
                    Login = userName,
                    Password = password,
                    FirstName = loginResult.Data.FirstName,
                    LastName = loginResult.Data.LastName,
                    Location = new LocationModel
                    {
                        Id = loginResult.Data.LocationId,
                        Name = loginResult.Data.LocationName
                    },
                    Role = loginResult.Data.Role,
                    SiteName = loginResult.Data.SiteName,
                    RememberMe = rememberMe
                };

                // Analytics and the block below run even when SaveLoginData has marked the result
                // as failed because the server version is unsupported.
                SaveLoginData(result, loginResult.Data, user);

                AnalyticsService.Instance.SetUser(user);
                AnalyticsService.Instance.TrackEvent(new LogInEvent(true)
                {
                    LocationName = LocationDBService.GetCurrentLocation()?.Name
                });

                // Skipped when SiteName is null, empty or whitespace, so the service is never
                // started with an incomplete key.
                if (!string.IsNullOrWhiteSpace(loginResult.Data.SiteName))
                {
                    // Example: AccountId 42 and SiteName "North" give the key "42#North".
                    string companyKey = $"{loginResult.Data.AccountId}#{loginResult.Data.SiteName}";

                    IRalbeTiaService ralbeTiaService = DependencyService.Get<IRalbeTiaService>();
                    // The app's current language is converted and set before Start is called.
                    ralbeTiaService.SetLanguage(
                        LanguageCodeAttributeHelper.GetRalbeTiaLanguage(LocalizationSettings.CurrentLanguage));
                    ralbeTiaService.Start(companyKey);
                }
            }
            else if (result.Error.ServerErrorCode == 1 ||
                     result.Error.ServerErrorCode == 6 ||
                     result.Error.ServerErrorCode == 11 ||
                     result.Error.ServerErrorCode == 24)
            {
                // Only the server error codes 1, 6, 11 and 24 record a failed-login event, tagged
                // with the typed user name; every other failure is returned without tracking.
                AnalyticsService.Instance.TrackEvent(new LogInEvent(false)
                {
                    UserId = userName
                });
            }

            return result;
        }

        public async Task<bool> LogoutAsync()
        {
            // Cleared first so that analytics events sent after this point carry no user.
            AnalyticsService.Instance.SetUser(null);

            DownloadManager.FlushCaches();

            SideMenuService.SideMenuInfoModel.AvatarHash = null;
            // default resets the location pair to key 0 and a null name.
            BaseAppSettings.Instance.CurrentLocation = default;
            BaseAppSettings.Instance.Permissions = PermissionType.None;

            // Nulling the three timestamps means the next session starts with no remembered
            // upload, license-sync or download time.
            SettingsService.SetSetting(SettingType.LastUploadTime, null);
            SettingsService.SetSetting(SettingType.LastLicensesSyncTime, null);
            SettingsService.SetSetting(SettingType.LastDownloadTime, null);

            // Local state above is already cleared before the service stops on the main thread and
            // before the API logout, so it stays cleared even when the API call reports failure.
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(() => DependencyService.Get<IRalbeTiaService>().StopService()).ConfigureAwait(false);
            var logoutResult = await LoginApiService.LogOutAsync().ConfigureAwait(false);
            return logoutResult.Success;
        }

        /// <summary>
        /// Returns only the success flag of the API call; the response data is not used here.
        /// </summary>
        public async Task<bool> UpdateTokenAsync(string oldToken)
        {
            var result = await LoginApiService.UpdateTokenAsync(oldToken).ConfigureAwait(false);
            return result.Success;
        }

        /// <summary>
        /// The parsed version is stored before IsServerVersionSupported is read; when parsing
        /// fails, the ServerVersion already in AppSettings stays in place.
        /// </summary>
        private void SaveLoginData(ServiceResult result, LoginDataApiModel loginDataApiModel, UserModel userModel)
        {
            if (Version.TryParse(loginDataApiModel.WebAppVersion, out var webAppVersion))
            {
                AppSettings.Instance.ServerVersion = webAppVersion;
            }

            if (BaseAppSettings.IsServerVersionSupported)
            {
                var lastLoggedInUser = UserDBService.GetLastLoggedInUser();
                // True when no user was stored before (null) or a different account signs in; only
                // then is the calendar filter reset.
                bool userChanged = lastLoggedInUser?.UserId != userModel.UserId;

                if (userChanged)
                {
                    AppSettings.Instance.CalendarSettings.ResetFilter();
                }

                // Settings are applied before the user is recorded, and neither happens when the
                // server version is unsupported.
                ApplyServerSettings(loginDataApiModel);

                UserDBService.Login(userModel);
            }
            else
            {
                result.Error.Message = string.Format(Labels.LowestSupportedVersionOfServer, BaseAppSettings.Instance.MinServerVersion.ToCompactString());
            }

            // Overwrites the success copied from the API result, so a reachable but too-old server
            // gives a failed login carrying the version message above.
            result.Success = BaseAppSettings.IsServerVersionSupported;
        }

        private void ApplyServerSettings(LoginDataApiModel loginDataApiModel)
        {
            // Persists the cookies currently held by BaseApiService as a JSON setting.
            SettingsService.SetJsonSetting(SettingType.Cookies, BaseApiService.Cookies);

            BaseAppSettings.Instance.CurrentUser = new System.Collections.Generic.KeyValuePair<long, string>(loginDataApiModel.AccountId, $"{loginDataApiModel.FirstName} {loginDataApiModel.LastName}");
            BaseAppSettings.Instance.CurrentLocation = new System.Collections.Generic.KeyValuePair<long, string>(loginDataApiModel.LocationId, loginDataApiModel.LocationName);

            const string defaultGroupSeparator = ",";
            // The group separator is the opposite of the decimal one: a "," decimal separator
            // gives "." grouping, and any other value, for example ".", gives ",".
            // DecimalSeparator must not be null, since Equals is called on it.
            string groupSeparator = loginDataApiModel.DecimalSeparator.Equals(defaultGroupSeparator) ? "." : defaultGroupSeparator;
            // The number format is built from the server's separators with "en-US" passed as the
            // culture name and null as the first argument.
            AppSettings.Instance.NumberFormat = NumberFormatHelper.GetNumberFormatInfo(null, loginDataApiModel.DecimalSeparator, groupSeparator, "en-US");

            AppSettings.Instance.LocationDateFormat = loginDataApiModel.DateFormat;
        }
    }
}

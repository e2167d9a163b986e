/*
 * Switches the user's working location on the server and mirrors the result into local storage and
 * app-wide settings. SetLocationAsync calls the login API and records the chosen location for the
 * session user in the user database. It then copies session values into BaseAppSettings: user and
 * location, number and date formats, and location code. It also persists the API cookies. Reads of
 * the current location and of all locations come from the location database and are mapped to app
 * models through AutoMapper's static Mapper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Common.Api;
using Common.Api.Abstract;
using Common.Api.Concreate;
using Common.Api.Models;
using Common.DB.Concrete;
using Common.DB.Models;
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Models;

namespace Common.Infrastructure.DataServices
{
    public class LocationsService : ILocationsService
    {
        #region Properties

        private ISettingsService SettingsService { get; }
        private LoginApiService LoginApiService { get; }
        private UserDBService UserDBService { get; }
        private LocationDBService LocationDBService { get; }

        /// <summary>
        /// Queried from the database on every access.
        /// </summary>
        public int LocationsCount => LocationDBService.GetLocationCount();

        #endregion

        #region Constructors

        public LocationsService(ISettingsService settingsService,
                                LoginApiService loginApiService,
                                UserDBService userDbService,
                                LocationDBService locationDbService)
        {
            SettingsService = settingsService;
            LoginApiService = loginApiService;
            UserDBService = userDbService;
            LocationDBService = locationDbService;
        }

        #endregion

        #region Public methods

        public LocationModel GetCurrentLocation() => Mapper.Map<LocationModel>(LocationDBService.GetCurrentLocation());
        public IList<LocationModel> GetAllLocations() => Mapper.Map<IList<LocationModel>>(LocationDBService.GetLocations());

        public async Task<bool> SetLocationAsync(long locationId, bool checkHostAccess)
        {
            var model = await LoginApiService.SetLocationAsync(locationId, checkHostAccess).ConfigureAwait(false);
            // Runs on every response, before the success check below.
            model.ApplyServerSettings();

            // The database and settings writes happen only when the call succeeded and the server
            // version is supported; otherwise the method returns false.
            if (model.Success && BaseAppSettings.IsServerVersionSupported)
            {
                var session = model.SessionState;
                var location = model.GetLocation(locationId);

                // The location is looked up in the response by its id.
                UserDBService.Update(location, session.SessionUser.UserId);

                ApplyServerSettings(session);
                // The location picker is offered only when more than one location is stored.
                BaseAppSettings.Instance.CanShowSelectLocation = LocationsCount > 1;
            }
            return model.Success && BaseAppSettings.IsServerVersionSupported;
        }
        #endregion

        private void ApplyServerSettings(ApiSessionState session)
        {
            // The cookies currently held by the API layer are saved as a JSON setting.
            SettingsService.SetJsonSetting(SettingType.Cookies, BaseApiService.Cookies);

            // The display name is the first and last name joined by a single space.
            BaseAppSettings.Instance.CurrentUser = new KeyValuePair<long, string>(session.SessionUser.UserId, $"{session.SessionUser.UserFirstName} {session.SessionUser.UserLastName}");
            BaseAppSettings.Instance.CurrentLocation = new KeyValuePair<long, string>(session.LocationId, session.LocationName);
            // The number format is built from the session's currency symbol and separators, with
            // en-US passed as the culture name.
            BaseAppSettings.Instance.NumberFormat = NumberFormatHelper.GetNumberFormatInfo(session.CurrencySymbol,
                                                                                           session.DecimalPoint,
                                                                                           session.GroupingSeparator,
                                                                                           "en-US");
            // An empty server date format falls back to the device culture's short date pattern.
            BaseAppSettings.Instance.LocationDateFormat = string.IsNullOrEmpty(session.DateFormat) ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern : session.DateFormat;
            BaseAppSettings.Instance.LocationCode = session.LocationCode;
        }
    }
}

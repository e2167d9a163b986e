/*
 * Turns a login response into local location records and applies server-reported state to the
 * global app settings. GetLocations and GetLocation map API locations to LocationDBModel objects
 * by id and name. ApplyServerSettings stores the server version and permissions in
 * BaseAppSettings.Instance, and GetErrorMessage checks the server-version support flag there
 * before it falls back to the server's message.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Api.Models;
using Common.DB.Models;
using Common.Resources.Multilingual;

namespace Common.Api
{
    public static class LoginResultApiModelExtension
    {
        public static List<LocationDBModel> GetLocations(this LoginResultApiModel apiModel)
        {
            var locations = new List<LocationDBModel>();
            // HasMultipleLocations only tests LoginLocations for null, so any list wins, even one
            // with a single entry; an empty list gives an empty result.
            if (apiModel.HasMultipleLocations)
            {
                locations.AddRange(apiModel.LoginLocations.Select(x => new LocationDBModel()
                {
                    Id = x.LocationId,
                    Name = x.LocationName,
                }));
            }
            else if (apiModel.Success)
            {
                // A successful login without a location list falls back to the single location in
                // SessionState; a failed one without a list returns an empty list.
                locations.Add(new LocationDBModel()
                {
                    Id = apiModel.SessionState.LocationId,
                    Name = apiModel.SessionState.LocationName
                });
            }

            return locations;
        }

        public static LocationDBModel GetLocation(this LoginResultApiModel apiModel, long locationId)
        {
            // Returns null when no entry has the id; LoginLocations must not be null here.
            var apiLocation = apiModel.LoginLocations.FirstOrDefault(loc => loc.LocationId == locationId);
            if (apiLocation == null)
                return null;

            return new LocationDBModel()
            {
                Id = apiLocation.LocationId,
                Name = apiLocation.LocationName,
            };
        }

        public static string GetErrorMessage(this LoginResultApiModel apiModel)
        {
            // An unsupported server version takes precedence over the server's own message, and
            // the text names the minimum supported version.
            if (!BaseAppSettings.IsServerVersionSupported)
            {
                return string.Format(CommonLabels.LowVersionOfServerMessageFormat,
                    BaseAppSettings.Instance.MinServerVersion);
            }

            return apiModel.Message;
        }

        public static void ApplyServerSettings(this LoginResultApiModel apiModel)
        {
            // A missing or empty version string counts as the minimum supported version.
            BaseAppSettings.Instance.ServerVersion = string.IsNullOrEmpty(apiModel.ApplicationShortVersion)
                ? BaseAppSettings.Instance.MinServerVersion
                : Core.Models.Version.Parse(apiModel.ApplicationShortVersion);

            // Permissions are recalculated only when the response carries a session user;
            // otherwise the earlier permissions stay.
            if (apiModel.SessionState?.SessionUser != null)
            {
                BaseAppSettings.Instance.Permissions =
                    Helpers.PermissionHelper.CalculatePermissions(apiModel.SessionState.SessionUser.PermissionList);
            }
        }
    }
}

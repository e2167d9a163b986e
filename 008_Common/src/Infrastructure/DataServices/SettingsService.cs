/*
 * Stores typed application settings as strings in the settings database, with JSON helpers layered
 * over the raw get and set. SetServerUrl also switches the API base URL when the URL changes; it
 * then clears local storage and records an analytics event.
 */
using Common.Api.Abstract;
using Common.Analytics;
using Common.Api.Concreate;
using Common.DB.Concrete;
using Common.DB.Interfaces;
using Common.DB.Models;
using Common.Enums;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Services;
using Newtonsoft.Json;

namespace Common.Infrastructure.DataServices
{
    public class SettingsService : ISettingsService
    {
        #region Properties

        private SettingsDBService SettingsDbService { get; }
        private IDBManager DBManager { get; }

        #endregion

        #region Constructors

        public SettingsService(SettingsDBService settingsDbService, IDBManager dbManager)
        {
            SettingsDbService = settingsDbService;
            DBManager = dbManager;
        }

        #endregion

        #region Public methods

        public string GetSetting(SettingType settingType)
        {
            return SettingsDbService.GetSettingValue(settingType);
        }

        public TValue GetJsonSetting<TValue>(SettingType settingType)
        {
            var result = this.GetSetting(settingType);
            
            // A missing or blank stored value gives default(TValue) instead of a deserialization
            // error.
            if (string.IsNullOrWhiteSpace(result))
            {
                return default(TValue);
            }

            return JsonConvert.DeserializeObject<TValue>(result);
        }

        public void SetSetting(SettingType settingType, string settingValue)
        {
            SettingsDbService.SaveSetting(new ApplicationSettingDBModel { Key = settingType, Value = settingValue });
        }

        public void SetJsonSetting<TValue>(SettingType settingType, TValue settingValue)
        {
            // A null value serializes to the text "null", which GetJsonSetting reads back as
            // default(TValue).
            var result = JsonConvert.SerializeObject(settingValue);

            this.SetSetting(settingType, result);
        }

        public void SetServerUrl(string url)
        {
            var currentUrl = SettingsDbService.GetSettingValue(SettingType.ServerUrl);

            // Setting the same URL again does nothing, so storage is cleared only when the URL
            // actually changes.
            if (currentUrl != url)
            {
                // The API layer's URL and the stored setting are both updated before storage is
                // cleared, and the analytics event reports the URL now held by BaseApiService.
                BaseApiService.ServerUrl = url;
                this.SetSetting(SettingType.ServerUrl, url);
                DBManager.ClearStorage(true);
                AnalyticsService.Instance.TrackEvent(new ZenvaVoUrlChangedEvent { ServerUrl = BaseApiService.ServerUrl });
            }
        }

        #endregion
    }
}

/*
 * Contract for settings keyed by SettingType, stored as raw strings or as JSON-converted values,
 * with a separate setter for the server URL.
 */
using Common.Enums;

namespace Common.Infrastructure.DataServices.Interfaces
{
	public interface ISettingsService
	{
		string GetSetting(SettingType settingType);

		void SetSetting(SettingType settingType, string settingValue);

		TValue GetJsonSetting<TValue>(SettingType settingType);

		void SetJsonSetting<TValue>(SettingType settingType, TValue settingValue);

		void SetServerUrl(string url);
	}
}

/*
 * Stores application settings keyed by the numeric value of SettingType.
 */
using Common.DB.Abstract;
using Common.DB.Interfaces;
using Common.DB.Models;
using Common.Enums;

namespace Common.DB.Concrete
{
    public class SettingsDBService : BaseDbService
    {
        public SettingsDBService(IRealmManager realmManager) : base(realmManager) { }

        public string GetSettingValue(SettingType type)
        {
            return GetData(connection =>
            {
                // The enum value is the primary key; a setting that was never saved yields null.
                var setting = connection.Find<ApplicationSettingDBModel>((long)type);
                return setting?.Value;
            });
        }

        public void SaveSetting(ApplicationSettingDBModel setting)
        {
            EditData(connection => 
            {
                // With update set to true, a setting with the same key is overwritten instead of
                // causing an error.
                connection.Add(setting, update:true);
            });
        }
    }
}

/*
 * Realm row storing one application setting as a string value, keyed by setting type.
 */
using Common.Enums;
using Realms;

namespace Common.DB.Models
{
    [MapTo("ApplicationSetting")]
    [Preserve(AllMembers = true)]
    public class ApplicationSettingDBModel : RealmObject
    {
        /// <summary>
        /// Exposes the stored long key as SettingType by casting through int, so enum values must
        /// fit in an int.
        /// </summary>
        public SettingType Key
        {
            get => (SettingType)((int)_key);
            set => _key = (int)value;
        }

        /// <summary>
        /// Realm persists this private long under the column name Key; as primary key it allows one
        /// row per setting type.
        /// </summary>
        [MapTo("Key")]
        [PrimaryKey]
        [Preserve]
        private long _key { get; set; }

        [Preserve]
        public string Value { get; set; }
    }
}

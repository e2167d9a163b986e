/*
 * Supplies Realm instances from one static configuration at schema version 3 and empties the
 * database selectively. Each read of the Realm property opens an instance through
 * Realm.GetInstance. ClearStorage keeps the settings class in every case and the user class unless
 * asked to delete it, and it removes every other class in one write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.DB.Interfaces;
using Common.DB.Models;
using Realms;
using Xamarin.Forms;

namespace Common.DB.Concrete
{
    class RealmManager : IRealmManager, IDBManager
    {
        /// <summary>
        /// Opening a database stored with a lower version runs MigrationCallback before the
        /// instance is returned.
        /// </summary>
        private const ulong SchemaVersion = 3;

        public Realm Realm => Realm.GetInstance(Configuration);

        private static RealmConfigurationBase Configuration { get; } = new RealmConfiguration
        {
            SchemaVersion = SchemaVersion,
            MigrationCallback = MigrationCallback,
        };

        public void ClearStorage(bool withUsers)
        {
            var ignoreList = new List<Type>
            {
                typeof(ApplicationSettingDBModel)
            };
            // For example, ClearStorage(false) keeps both ApplicationSettingDBModel and
            // UserDBModel data, while ClearStorage(true) keeps only the settings.
            if (!withUsers)
            {
                ignoreList.Add(typeof(UserDBModel));
            }

            ClearStorage(ignoreList);
        }

        public void ClearStorage(IEnumerable<Type> ignoredClasses)
        {
            // Each ignored type is turned into its schema name through its MapTo attribute; a type
            // without one makes this lookup throw.
            var ignoreClassNames = ignoredClasses.Select(type => type.GetCustomAttribute<MapToAttribute>().Mapping);
            // Names are compared as strings, so a class is kept only if its schema name matches
            // exactly.
            var classNamesToDelete = Realm.Schema.Select(s => s.Name).Except(ignoreClassNames).ToList();

            Realm.Write(() =>
            {
                classNamesToDelete.ForEach(Realm.RemoveAll);
            });
        }

        private static void MigrationCallback(Migration migration, ulong oldSchemaVersion)
        {
        }
    }
}

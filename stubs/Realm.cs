// Stand-in for the Realm database package (Realms), which no registry serves here.
// A small object store with the members the app calls: objects are kept in memory and written,
// at each committed write, to one JSON file in the app's local folder (StubFolder), so a relaunch
// reads them back. A write that is not committed is rolled back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Realms
{
    public class RealmObject
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class MapToAttribute : Attribute
    {
        public MapToAttribute(string mapping) => Mapping = mapping;

        public string Mapping { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    public class Migration
    {
    }

    public abstract class RealmConfigurationBase
    {
        /// <summary>
        /// This stub never reads SchemaVersion or MigrationCallback, so no migration runs, while
        /// Realm calls the callback when the stored version is lower.
        /// </summary>
        public ulong SchemaVersion { get; set; }

        internal string DatabasePath => Path.Combine(Stubs.StubFolder.Path, "default.realm.json");
    }

    public class RealmConfiguration : RealmConfigurationBase
    {
        public Action<Migration, ulong> MigrationCallback { get; set; }
    }

    public class ObjectSchema
    {
        internal ObjectSchema(string name) => Name = name;

        public string Name { get; }
    }

    public class Transaction : IDisposable
    {
        private readonly Realm _realm;
        private string _snapshot;

        internal Transaction(Realm realm, string snapshot)
        {
            _realm = realm;
            _snapshot = snapshot;
        }

        public void Commit()
        {
            _realm.Save();
            _snapshot = null;
        }

        public void Dispose()
        {
            if (_snapshot != null)
            {
                _realm.Restore(_snapshot);
                _snapshot = null;
            }
        }
    }

    public class Realm
    {
        private static readonly Dictionary<string, List<RealmObject>> Stores = new Dictionary<string, List<RealmObject>>();

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new StoredPropertiesResolver()
        };

        private readonly string _path;

        private Realm(string path) => _path = path;

        private List<RealmObject> Objects
        {
            get
            {
                if (!Stores.TryGetValue(_path, out var objects))
                {
                    objects = File.Exists(_path)
                        ? JsonConvert.DeserializeObject<List<RealmObject>>(File.ReadAllText(_path), JsonSettings)
                        : new List<RealmObject>();
                    Stores[_path] = objects;
                }
                return objects;
            }
        }

        public static Realm GetInstance(RealmConfigurationBase configuration) => new Realm(configuration.DatabasePath);

        /// <summary>
        /// This stub lists only classes that have at least one stored object, while Realm's schema
        /// holds every model class.
        /// </summary>
        public IEnumerable<ObjectSchema> Schema
        {
            get
            {
                lock (Stores)
                {
                    return Objects.Select(o => ClassName(o.GetType())).Distinct().Select(n => new ObjectSchema(n)).ToList();
                }
            }
        }

        /// <summary>
        /// This stub returns a copy taken at call time, so later additions and removals don't show
        /// in it, while Realm's results are live.
        /// </summary>
        public IQueryable<T> All<T>() where T : RealmObject
        {
            lock (Stores)
            {
                return Objects.OfType<T>().ToList().AsQueryable();
            }
        }

        public T Find<T>(long? primaryKey) where T : RealmObject
        {
            lock (Stores)
            {
                return Objects.OfType<T>().FirstOrDefault(o => Equals(KeyOf(o), primaryKey));
            }
        }

        /// <summary>
        /// This stub works without an open write transaction and throws InvalidOperationException
        /// on a duplicate key. Realm requires a write transaction and throws its own duplicate-key
        /// exception.
        /// </summary>
        public void Add<T>(T obj, bool update = false) where T : RealmObject
        {
            lock (Stores)
            {
                var key = KeyOf(obj);
                var existing = key == null ? null : Objects.FirstOrDefault(o => o.GetType() == obj.GetType() && Equals(KeyOf(o), key));
                if (existing != null && existing != obj)
                {
                    if (!update)
                    {
                        throw new InvalidOperationException($"An object of class {ClassName(typeof(T))} with primary key {key} already exists.");
                    }
                    Objects.Remove(existing);
                }
                if (!Objects.Contains(obj))
                {
                    Objects.Add(obj);
                }
            }
        }

        public void Remove(RealmObject obj)
        {
            lock (Stores)
            {
                Objects.Remove(obj);
            }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            lock (Stores)
            {
                Objects.RemoveAll(o => o is T);
            }
        }

        public void RemoveAll(string className)
        {
            lock (Stores)
            {
                Objects.RemoveAll(o => ClassName(o.GetType()) == className);
            }
        }

        public Transaction BeginWrite()
        {
            lock (Stores)
            {
                return new Transaction(this, JsonConvert.SerializeObject(Objects, JsonSettings));
            }
        }

        public void Write(Action action)
        {
            using (var transaction = BeginWrite())
            {
                action();
                transaction.Commit();
            }
        }

        internal void Save()
        {
            lock (Stores)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllText(_path, JsonConvert.SerializeObject(Objects, JsonSettings));
            }
        }

        /// <summary>
        /// Rollback replaces the list with copies from the snapshot, so objects held from before
        /// the write no longer belong to the store. In Realm they stay managed.
        /// </summary>
        internal void Restore(string snapshot)
        {
            lock (Stores)
            {
                Stores[_path] = JsonConvert.DeserializeObject<List<RealmObject>>(snapshot, JsonSettings);
            }
        }

        private static string ClassName(Type type) => type.GetCustomAttribute<MapToAttribute>()?.Mapping ?? type.Name;

        private static object KeyOf(RealmObject obj)
        {
            var key = StoredProperties(obj.GetType()).FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute)))?.GetValue(obj);
            return key == null || key is string ? key : (object)Convert.ToInt64(key);
        }

        private static IEnumerable<PropertyInfo> StoredProperties(Type type) =>
            type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);

        /// <summary>Stores every read-write property of a RealmObject, the private mapped ones too.</summary>
        private class StoredPropertiesResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                if (!typeof(RealmObject).IsAssignableFrom(type))
                {
                    return base.CreateProperties(type, memberSerialization);
                }
                return StoredProperties(type).Select(p =>
                {
                    var property = CreateProperty(p, memberSerialization);
                    property.PropertyName = p.Name;
                    property.Readable = property.Writable = true;
                    return property;
                }).ToList();
            }
        }
    }
}

namespace Stubs
{
    /// <summary>The app's local folder on the stand-in phone: NORDATIA_HOME, else ~/.nordatia.</summary>
    public static class StubFolder
    {
        public static string Path => Environment.GetEnvironmentVariable("NORDATIA_HOME")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nordatia");
    }
}

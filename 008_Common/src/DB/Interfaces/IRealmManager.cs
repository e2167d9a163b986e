/*
 * Adds access to a Realm database instance to the storage-clearing contract.
 */
using Realms;

namespace Common.DB.Interfaces
{
    public interface IRealmManager : IDBManager
    {
        Realm Realm { get; }
    }
}

/*
 * Base for services that read and write the Realm database through an IRealmManager. GetData runs
 * a query against the manager's Realm. EditData runs an action inside a write transaction that
 * commits only if the action returns normally. Any exception reaches the caller unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using Common.DB.Interfaces;
using Realms;

namespace Common.DB.Abstract
{
    public abstract class BaseDbService
    {
        protected IRealmManager RealmManager { get; }

        protected BaseDbService(IRealmManager realmManager)
        {
            RealmManager = realmManager;
        }
        
        protected TData GetData<TData>(Func<Realm, TData> select,
            [CallerMemberName] string caller = null)
        {
            try
            {
                return select(RealmManager.Realm);
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        protected void EditData(Action<Realm> action,
            [CallerMemberName] string caller = null)
        {
            try
            {
                var realm = RealmManager.Realm;
                // Disposing the transaction without Commit, as happens when the action throws,
                // rolls the write back, so partial edits do not persist.
                using (var transaction = realm.BeginWrite())
                {
                    action(realm);
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}

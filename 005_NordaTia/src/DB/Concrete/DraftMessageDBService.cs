/*
 * Reads, upserts and deletes draft message text in Realm, keyed by draft id; each operation hands
 * a lambda and its own method name to the GetData or EditData helpers of BaseDbService.
 */
using System.Collections.Generic;
using Common.DB.Abstract;
using Common.DB.Interfaces;
using NordaTia.DB.Models;
using Realms;

namespace NordaTia.DB.Concrete
{
    public class DraftMessageDBService : BaseDbService
    {
        public DraftMessageDBService(IRealmManager realmManager)
            : base(realmManager)
        {
        }
        
        /// <summary>
        /// Returns null when no draft has this id.
        /// </summary>
        public string Get(long id) => GetData(realm => realm.Find<DraftMessageDBModel>(id)?.Text, nameof(Get));

        public void Save(DraftMessageDBModel model)
            => EditData(realm => realm.Add(model, update: true), nameof(Save));

        public void Delete(long id)
            => EditData(realm => 
            {
                var model = realm.Find<DraftMessageDBModel>(id);

                if (model != null)
                    realm.Remove(model);
            }, nameof(Delete));
    }
}

/*
 * Keeps the Realm list of message recipients: reading returns them sorted by Name, saving replaces
 * the whole stored set, and clearing empties it, each through the BaseDbService data helpers.
 */
using System.Collections.Generic;
using System.Linq;
using Common.DB.Abstract;
using Common.DB.Interfaces;
using NordaTia.DB.Models;
using Realms;
using static Xamarin.Forms.Internals.EnumerableExtensions;

namespace NordaTia.DB.Concrete
{
    public class RecipientDBService : BaseDbService
    {
        public RecipientDBService(IRealmManager realmManager)
            : base(realmManager)
        {
        }

        public IList<RecipientDBModel> GetRecipients()
            => GetData(realm => realm.All<RecipientDBModel>().OrderBy(x => x.Name).ToList(),
                nameof(GetRecipients));
        
        public void SaveRecipients(IEnumerable<RecipientDBModel> recipients)
            => EditData(realm =>
            {
                // RecipientDBModel has no primary key, so existing rows are removed first; adding
                // without this would duplicate recipients on each save.
                realm.RemoveAll<RecipientDBModel>();
                
                recipients.ForEach(recipient => realm.Add(recipient));
            }, nameof(SaveRecipients));

        public void ClearRecipients()
            => EditData(realm => realm.RemoveAll<RecipientDBModel>(), nameof(ClearRecipients));
    }
}

/*
 * Realm object holding one draft's text under a primary-key Id, which lets Save upsert by id.
 */
using Realms;

namespace NordaTia.DB.Models
{
    [MapTo("DraftMessage")]
    public class DraftMessageDBModel : RealmObject
    {
        [PrimaryKey, Preserve]
        public long Id { get; set; }

        [Preserve]
        public string Text { get; set; }

        [Preserve]
        public DraftMessageDBModel() { }
    }
}

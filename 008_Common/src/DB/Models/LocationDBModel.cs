/*
 * Realm record for a location, mapped to the Location table, holding a name under a unique long
 * Id.
 */
using Realms;

namespace Common.DB.Models
{
    [MapTo("Location")]
    [Preserve(AllMembers = true)]
    public class LocationDBModel : RealmObject
    {
        [PrimaryKey]
        [Preserve]
        public long Id { get; set; }

        [Preserve]
        public string Name { get; set; }
    }
}

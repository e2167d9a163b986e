/*
 * Realm object for a country and its selection flag, stored as Country; Preserve keeps members
 * from linker removal.
 */
using Realms;

namespace NordaTia.DB.Models
{
    [MapTo("Country")]
    public class CountryDBModel : RealmObject
    {
        [PrimaryKey, Preserve]
        public long Id { get; set; }

        [Preserve]
        public string Name { get; set; }

        [Preserve]
        public bool IsSelected { get; set; }

        [Preserve]
        public CountryDBModel() { }
    }
}

/*
 * Realm object for a state and its selection flag, stored as State; Id is the primary key.
 */
using Realms;

namespace NordaTia.DB.Models
{
    [MapTo("State")]
    public class StateDBModel : RealmObject
    {
        [PrimaryKey, Preserve]
        public long Id { get; set; }

        [Preserve]
        public string Name { get; set; }

        [Preserve]
        public bool IsSelected { get; set; }

        [Preserve]
        public StateDBModel() { }
    }
}

/*
 * Realm recipient record, stored as Recipient without a primary key.
 */
using System;
using NordaTia.Models.Enums;
using Realms;

namespace NordaTia.DB.Models
{
    [MapTo("Recipient")]
    public class RecipientDBModel : RealmObject
    {
        [Preserve]
        public long Id { get; set; }

        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// Persisted as an int in the Type column through _type; this property casts on each get
        /// and set.
        /// </summary>
        public RecipientType Type
        {
            get => (RecipientType)_type;
            set => _type = (int)value;
        }

        [MapTo("Type"), Preserve]
        private int _type { get; set; }

        [Preserve]
        public RecipientDBModel() { }
    }
}

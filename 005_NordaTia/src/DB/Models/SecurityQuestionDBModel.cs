/*
 * Realm object for a security question, stored as SecurityQuestion, with Id as primary key and an
 * integer Order field.
 */
using Realms;

namespace NordaTia.DB.Models
{
    [MapTo("SecurityQuestion")]
    public class SecurityQuestionDBModel : RealmObject
    {
        [PrimaryKey, Preserve]
        public long Id { get; set; }

        [Preserve]
        public string Text { get; set; }

        [Preserve]
        public int Order { get; set; }

        [Preserve]
        public SecurityQuestionDBModel() { }
    }
}

/*
 * Recipient base type; the id and the type are virtual, so subclasses can bind them to different
 * JSON keys.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Message
{
    public class RecipientApiModel
    {
        public virtual long RecipientGroupId { get; set; }
        public string Name { get; set; }
        public virtual RecipientType Type { get; set; }
    }
}

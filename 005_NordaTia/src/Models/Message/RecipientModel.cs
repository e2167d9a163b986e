/*
 * A message recipient with its own read flag and a RecipientType giving its kind.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.Message
{
    public class RecipientModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public bool IsRead { get; set; }

        public RecipientType Type { get; set; }
    }
}

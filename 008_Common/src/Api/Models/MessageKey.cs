/*
 * One entry in a content map's MessageList, holding only a key.
 */
namespace Common.Api.Models
{
    public class MessageKey
    {
        public string Key { get; set; }
    }
}

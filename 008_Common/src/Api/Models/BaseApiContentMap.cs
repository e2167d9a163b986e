/*
 * Payload envelope of an API result: a total and a list of message keys that starts empty, with
 * typed Data added in ApiContentMap.
 */
using System.Collections.Generic;

namespace Common.Api.Models
{

    public class BaseApiContentMap
    {
        public int Total { get; set; }

        public IList<MessageKey> MessageList { get; set; }

        protected BaseApiContentMap()
        {
            MessageList = new List<MessageKey>();
        }
    }

    public class ApiContentMap<TData> : BaseApiContentMap
    {
        public TData Data { get; set; }
    }
}

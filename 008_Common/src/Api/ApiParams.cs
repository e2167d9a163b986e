/*
 * Holds the options for one HTTP request: target URL, method (GET unless set), a 40000 timeout, a
 * host-access check that is on by default, and a body with its serialization type and settings.
 */
using System.Net.Http;
using Newtonsoft.Json;

namespace Common.Api
{
    public class ApiParams
    {
        public string Url { get; set; }

        public HttpMethod HttpMethod { get; set; } = HttpMethod.Get;

        public int TimeOut { get; set; } = 40000;

        public bool CheckHostAccess { get; set; } = true;

        public System.Type SerializationType { get; set; }

        public JsonSerializerSettings SerializeSettings { get; set; }

        public object Body { get; set; }
    }
}

/*
 * Newtonsoft converter that reads and writes date-times as "yyyy-MM-dd HH:mm", with minute
 * precision and no seconds.
 */
using Newtonsoft.Json.Converters;

namespace NordaTia.Converters
    {
    public class JsonApiDateTimeConverter : IsoDateTimeConverter
        {
        public JsonApiDateTimeConverter()
            {
            DateTimeFormat = "yyyy-MM-dd HH:mm";
            }
        }
    }

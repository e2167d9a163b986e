/*
 * Newtonsoft converter that reads and writes date-times as a bare 24-hour "HH:mm" time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NordaTia.Converters
    {
    public class JsonTimeConverter : IsoDateTimeConverter
        {
        public JsonTimeConverter()
            {
            DateTimeFormat = @"HH:mm";
            }
        }
    }

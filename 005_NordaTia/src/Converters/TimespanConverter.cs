/*
 * Newtonsoft converter that stores a TimeSpan as an "hh:mm" string.
 */
using System;
using Newtonsoft.Json;

namespace NordaTia.Converters
    {
    public class TimespanConverter : JsonConverter<TimeSpan>
        {
        public const string TimeSpanFormatString = @"hh\:mm";

        public override void WriteJson(JsonWriter writer, TimeSpan value, JsonSerializer serializer)
            {
            // The "hh" field holds only the hours part, so days and seconds are dropped. A value
            // of 1 day, 2 hours and 30 minutes is written as "02:30".
            var strVal = value.ToString(TimeSpanFormatString) ?? "";
            writer.WriteValue(strVal);
            }

        public override TimeSpan ReadJson(JsonReader reader, Type objectType, TimeSpan existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
            // The parse result is ignored. Text that fails to parse, or a null value, leaves
            // result at TimeSpan.Zero, so it reads as 00:00.
            TimeSpan.TryParseExact((string) reader.Value, TimeSpanFormatString, null, out var result);
            return result;
            }
        }
    }

/*
 * Wraps Newtonsoft.Json for API payloads, deserializing from strings or streams and serializing
 * objects, and turns every failure inside the try blocks into ServiceApiException. Serialization
 * defaults to camelCase property names and a month/day/year date format. Deserialization instead
 * builds a plain serializer with only the given TypeNameHandling and optional converter, so those
 * API settings are not applied when reading.
 */
using System;
using System.IO;
using System.Text;
using Common.Api.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Common.Helpers
{
    public static class SerializationHelper
    {
        /// <summary>
        /// The quoted slashes make '/' literal, so the separator doesn't vary with the current
        /// culture.
        /// </summary>
        private const string ServerDateFormat = "MM'/'dd'/'yyyy";

        internal static JsonSerializerSettings ApiJsonSerializerSettings { get; }

        static SerializationHelper()
        {
            ApiJsonSerializerSettings = new JsonSerializerSettings()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateFormatString = ServerDateFormat,
            };
        }

        /// <summary>
        /// The stream is built before the try block, so a null string raises ArgumentNullException
        /// directly rather than ServiceApiException.
        /// </summary>
        public static T DeserializeObject<T>(string str) =>
            DeserializeObject<T>(GenerateStreamFromString(str), TypeNameHandling.None, null);

        public static T DeserializeObject<T>(string str, JsonConverter converter) =>
            DeserializeObject<T>(GenerateStreamFromString(str), TypeNameHandling.None, converter);

        public static T DeserializeObject<T>(Stream stream, TypeNameHandling typeNameHandling, JsonConverter converter)
        {
            try
            {
                // The stream is disposed here, so a caller passing its own stream gives up
                // ownership of it.
                using (stream)
                using (var streamReader = new StreamReader(stream))
                using (var reader = new JsonTextReader(streamReader))
                {
                    var serializer = new JsonSerializer() { TypeNameHandling = typeNameHandling };

                    if (converter != null)
                    {
                        serializer.Converters.Add(converter);
                    }

                    return serializer.Deserialize<T>(reader);
                }
            }
            catch (JsonException jEx)
            {
                throw new ServiceApiException(jEx);
            }
            catch (Exception e)
            {
                throw new ServiceApiException(e.Message);
            }
        }

        public static string SerializeObject(object obj) => SerializeObject(obj, null);

        public static string SerializeObject(object obj, Type serializationType, JsonSerializerSettings settings = null)
        {
            // Null input returns null rather than the JSON text null.
            if (obj == null)
            {
                return null;
            }

            settings = settings ?? ApiJsonSerializerSettings;

            try
            {
                using (var sw = new StringWriter())
                {
                    // Only the contract resolver and date format are copied from settings; any
                    // other options in a passed settings object are ignored.
                    var serializer = new JsonSerializer()
                    {
                        ContractResolver = settings.ContractResolver,
                        DateFormatString = settings.DateFormatString,
                    };

                    if (serializationType == null)
                    {
                        serializer.Serialize(sw, obj);
                    }
                    else
                    {
                        // serializationType selects the contract used, for example writing an
                        // object as its declared base type.
                        serializer.Serialize(sw, obj, serializationType);
                    }

                    return sw.GetStringBuilder().ToString();
                }
            }
            catch (Exception e)
            {
                throw new ServiceApiException(e.Message);
            }
        }

        private static Stream GenerateStreamFromString(string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s))
            {
                Position = 0,
            };
        }
    }
}

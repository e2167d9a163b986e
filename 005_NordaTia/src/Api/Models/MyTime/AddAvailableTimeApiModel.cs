/*
 * Request body for adding available time between a start instant and an end instant.
 */
using NordaTia.Converters;
using Newtonsoft.Json;
using System;

namespace NordaTia.Api.Models.MyTime
{
    public class AddAvailableTimeApiModel
    {
        /// <summary>
        /// Both times are serialized by JsonApiDateTimeConverter instead of the default DateTime
        /// handling.
        /// </summary>
        [JsonConverter(typeof(JsonApiDateTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonConverter(typeof(JsonApiDateTimeConverter))]
        public DateTime EndTime { get; set; }
    }
}

/*
 * Request body giving the start and end of an availability block to cancel.
 */
using NordaTia.Converters;
using Newtonsoft.Json;
using System;

namespace NordaTia.Api.Models.MyTime
{
    public class AvailabilityCancelApiModel
    {
        /// <summary>
        /// Uses the same JsonApiDateTimeConverter as AddAvailableTimeApiModel, so both requests
        /// format times the same way.
        /// </summary>
        [JsonConverter(typeof(JsonApiDateTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonConverter(typeof(JsonApiDateTimeConverter))]
        public DateTime EndTime { get; set; }
    }
}

/*
 * One availability block on a calendar day, with its range, type, and flags for whether it lies in
 * the past and can be cancelled.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;

namespace NordaTia.Api.Models.MyTime
{
    public class AvailabilityApiModel
    {
        [JsonProperty("allDay")]
        public bool IsAllDay { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        [JsonProperty("requestInThePast")]
        public bool IsRequestInThePast { get; set; }

        public AvailabilityType AvailabilityType { get; set; }

        /// <summary>
        /// Bound to showCancelBtn; the other flags likewise map to allDay and requestInThePast.
        /// </summary>
        [JsonProperty("showCancelBtn")] 
        public bool IsCancelPossible { get; set; }
    }
}

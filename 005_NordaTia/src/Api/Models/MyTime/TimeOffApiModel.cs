/*
 * One listed time-off request with its date and time range, description, status, and whether it
 * can still be cancelled.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;

namespace NordaTia.Api.Models.MyTime
{
    public class TimeOffApiModel
    {
        [JsonProperty("allDay")]
        public bool IsAllDay { get; set; }

        [JsonProperty("descriptionText")]
        public string Description { get; set; }

        public DateTime StartDate { get; set; }
        /// <summary>
        /// Unlike in the submit model, these TimeSpan fields carry no TimespanConverter, so they
        /// use the default TimeSpan JSON handling.
        /// </summary>
        public TimeSpan StartTime { get; set; }
        public DateTime EndDate { get; set; }
        public TimeSpan EndTime { get; set; }

        [JsonProperty("requestInThePast")]
        public bool IsRequestInThePast { get; set; }
        public string RequestStatusName { get; set; }

        /// <summary>
        /// The status arrives twice: as a name string and as the enum bound to requestStatusType.
        /// </summary>
        [JsonProperty("requestStatusType")]
        public RequestStatus RequestStatus { get; set; }

        [JsonProperty("showCancelBtn")]
        public bool IsCancelPossible { get; set; }
        public long TimeOffRequestId { get; set; }
    }
}

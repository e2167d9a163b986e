/*
 * Cancel result giving the request status after the cancellation, read from
 * statusAfterCancelAction.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.MyTime
{
    public class TimeOffCancelApiModel
    {
        [JsonProperty("statusAfterCancelAction")]
        public RequestStatus RequestStatus { get; set; }
    }
}

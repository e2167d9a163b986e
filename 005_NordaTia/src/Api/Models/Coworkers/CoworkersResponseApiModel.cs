/*
 * Response listing the unscheduled coworkers and, from the JSON key "shifts", the shifts of
 * scheduled coworkers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Coworkers
{
    public class CoworkersResponseApiModel
    {
        public IList<CoworkerApiModel> NotScheduledCoworkers { get; set; }
        
        [JsonProperty("shifts")]
        public IList<CoworkerShiftApiModel> CoworkersShifts { get; set; }
    }
}

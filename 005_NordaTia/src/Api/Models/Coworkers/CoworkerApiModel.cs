/*
 * Coworker entry that adds to EmployeeApiModel two flags, read from the JSON keys
 * "overridesNAAvailability" and "primaryLocation".
 */
using NordaTia.Api.Models.EmployeeList;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Coworkers
{
    public class CoworkerApiModel : EmployeeApiModel
    {
        [JsonProperty("overridesNAAvailability")]
        public bool IsOverridesAvailability { get; set; }

        [JsonProperty("primaryLocation")]
        public bool IsPrimaryLocation { get; set; }
    }
}

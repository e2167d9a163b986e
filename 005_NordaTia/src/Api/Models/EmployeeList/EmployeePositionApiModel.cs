/*
 * A position with the employee's primary flag, read from the JSON key "primary".
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.EmployeeList
{
    public class EmployeePositionApiModel : PositionApiModel
    {
        [JsonProperty("primary")]
        public bool IsPrimary { get; set; }
    }
}

/*
 * Employee data extended with two coworker flags: availability overrides and primary location.
 */
namespace NordaTia.Models.EmployeeList
{
    public class CoworkerModel : EmployeeModel
    {
        public bool IsOverridesAvailability { get; set; }

        public bool IsPrimaryLocation { get; set; }
    }
}

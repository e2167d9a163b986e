/*
 * Available shift detail that adds the creator's first and last name.
 */
namespace NordaTia.Api.Models.Shift
{
    public class AvailableShiftDetailsApiModel : AvailableShiftApiModel
    {
        public string CreatorFirstName { get; set; }
        public string CreatorLastName { get; set; }
    }
}

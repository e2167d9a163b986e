namespace NordaTia.Models.Shift
{
    /// <summary>
    /// Adds the creator's name to the shift details.
    /// </summary>
    public class AvailableShiftDetailsModel : AvailableShiftModel
    {
        public string CreatorFirstName { get; set; }

        public string CreatorLastName { get; set; }
    }
}

namespace NordaTia.Models.Shift
{
    /// <summary>
    /// Adds the creator's name to the shift details.
    /// </summary>
    public class AvailableShiftDetailsModel : AvailableShiftModel
    {
        public string CreatorFirstName { get; set; }

        public string CreatorLastName { get; set; }

        /// <summary>
        /// The server sends neither flag (a pick-up takes no body), so a pick-up needs no notes
        /// unless these are set: the details page then picks the shift up at once.
        /// </summary>
        public bool IsRendered { get; set; }

        public bool IsNotesEntryOptional { get; set; } = true;
    }
}

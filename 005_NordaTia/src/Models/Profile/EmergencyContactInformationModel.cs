/*
 * Emergency contact as three strings: contact name, phone and relationship.
 */
namespace NordaTia.Models.Profile
{
    public class EmergencyContactInformationModel
    {
        public string ContactName { get; set; }
        public string Phone { get; set; }
        public string Relationship { get; set; }
    }
}

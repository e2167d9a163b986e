/*
 * Emergency contact given as name, phone and relationship, all free-text strings.
 */
namespace NordaTia.Api.Models.Profile
{
    public class EmergencyContactInformationApiModel
    {
        public string ContactName { get; set; }
        public string Phone { get; set; }
        public string Relationship { get; set; }
    }
}

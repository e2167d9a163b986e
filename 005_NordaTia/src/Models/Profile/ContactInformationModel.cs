/*
 * Email, phone number and region strings, with a shown flag for each of the email and the phone.
 */
namespace NordaTia.Models.Profile
{
    public class ContactInformationModel
    {
        public string Email { get; set; }
        public bool IsEmailShown { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsPhoneShown { get; set; }
        public string Region { get; set; }
    }
}

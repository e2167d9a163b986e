/*
 * Groups a user's contact details and country data with the chosen login and notification methods,
 * and flags for notifications, email verification and phone validity.
 */
using NordaTia.Models.Enums;

namespace NordaTia.Models.Profile
{
    public class ContactsModel
    {
        public ContactInformationModel ContactInformation { get; set; }

        public CountryModel CountryInformation { get; set; }

        public LoginMethod LoginMethod { get; set; }

        public NotificationMethod NotificationMethod { get; set; }

        public bool IsNotificationEnabled { get; set; }

        public bool IsEmailVerified { get; set; }

        public bool IsPhoneValid { get; set; }
    }
}

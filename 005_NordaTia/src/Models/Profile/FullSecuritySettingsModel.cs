/*
 * Security settings plus user name, optional birthdate and contact details, with phone checks for
 * uniqueness and validity.
 */
using System;

namespace NordaTia.Models.Profile
{
    public class FullSecuritySettingsModel
    {
        public SecuritySettingsModel SecuritySettings { get; set; }

        public string UserName { get; set; }

        public DateTime? Birthdate { get; set; }

        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumberCountry { get; set; }
        public bool IsPhoneNumberUnique { get; set; }
        public bool IsPhoneValid { get; set; }
    }
}

/*
 * Contact screen data that combines contact details, phone country info, login and notification
 * preferences, and verification flags.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class ContactsApiModel
    {
        public ContactInformationApiModel ContactInformation { get; set; }
        
        /// <summary>
        /// Several JSON names differ from the property names here, such as phoneCountryInfo,
        /// notificationPreferredMethod and receiveNotifications.
        /// </summary>
        [JsonProperty("phoneCountryInfo")]
        public CountryApiModel CountryInformation { get; set; }
        
        public LoginMethod LoginMethod { get; set; }
        
        [JsonProperty("notificationPreferredMethod")]
        public NotificationMethod NotificationMethod { get; set; }
        
        [JsonProperty("receiveNotifications")]
        public bool IsNotificationEnabled { get; set; }
        
        [JsonProperty("emailVerified")]
        public bool IsEmailVerified { get; set; }
        
        [JsonProperty("phoneValid")]
        public bool IsPhoneValid { get; set; }
    }
}

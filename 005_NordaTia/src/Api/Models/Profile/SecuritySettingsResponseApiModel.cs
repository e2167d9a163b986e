/*
 * Security settings screen data: all questions to choose from, the current settings, and account
 * details such as user name, birthdate, email and phone.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.Profile
{
    public class SecuritySettingsResponseApiModel
    {
        public IEnumerable<SecuirityQuestionApiModel> AllSecurityQuestions { get; set; }
        public SecuritySettingsApiModel SecuritySettings { get; set; }
        public string UserName { get; set; }
        public DateTime? Birthdate { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumberCountry { get; set; }
        
        /// <summary>
        /// The phone flags bind to phoneNumberUnique and phoneValid.
        /// </summary>
        [JsonProperty("phoneNumberUnique")]
        public bool IsPhoneNumberUnique { get; set; }
        
        [JsonProperty("phoneValid")]
        public bool IsPhoneValid { get; set; }
    }
}

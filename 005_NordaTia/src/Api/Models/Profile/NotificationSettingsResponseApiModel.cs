/*
 * Notification settings screen data: the current settings, the methods that may be chosen, whether
 * opting out is allowed, and contact details with their verification state.
 */
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.Profile
{
    public class NotificationSettingsResponseApiModel
    {
        public IEnumerable<NotificationMethod> AvailablePreferredMethods { get; set; }
        public NotificationSettingsApiModel NotificationSettings { get; set; }
        public bool OptOutOfNotificationAllowed { get; set; }
        /// <summary>
        /// Uses System.DayOfWeek, not the WeekDay enum that NotificationDays uses.
        /// </summary>
        public DayOfWeek WeekEndingDate { get; set; }
        public string Email { get; set; }

        [JsonProperty("emailVerified")]
        public bool IsEmailVerified { get; set; }

        public string PhoneNumber { get; set; }

        [JsonProperty("phoneVerified")] 
        public bool IsPhoneVerified { get; set; }

        [JsonProperty("phoneValid")] 
        public bool IsPhoneValid { get; set; }

        /// <summary>
        /// Bound to needSave; the verification flags likewise map to emailVerified, phoneVerified
        /// and phoneValid.
        /// </summary>
        [JsonProperty("needSave")] 
        public bool IsSaveNecessary { get; set; }
    }
}

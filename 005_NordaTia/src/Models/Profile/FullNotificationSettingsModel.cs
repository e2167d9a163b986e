/*
 * Notification settings together with what surrounds them: the preferred methods offered, email
 * and phone with their verification and validity flags, whether opting out is allowed and whether
 * a save is needed. WeekEndingDate is typed DayOfWeek, so it holds a weekday only.
 */
using NordaTia.Models.Enums;
using System;
using System.Collections.Generic;

namespace NordaTia.Models.Profile
{
    public class FullNotificationSettingsModel
    {
        public IEnumerable<NotificationMethod> AvailablePreferredMethods { get; set; }

        public NotificationSettingsModel NotificationSettings { get; set; }

        /// <summary>
        /// Property that indicates if the opt out of the notification service is allowed.
        /// </summary>
        public bool OptOutOfNotificationAllowed { get; set; }

        public DayOfWeek WeekEndingDate { get; set; }

        public string Email { get; set; }

        public bool IsEmailVerified { get; set; }

        public string PhoneNumber { get; set; }

        public bool IsPhoneVerified { get; set; }

        public bool IsPhoneValid { get; set; }

        public bool IsSaveNecessary { get; set; }
    }
}

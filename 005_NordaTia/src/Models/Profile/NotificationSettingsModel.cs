/*
 * User notification preferences: a do-not-disturb window with its on flag, notification days, the
 * open-shifts hour, the preferred method and whether notifications are received.
 */
using NordaTia.Models.Enums;
using System;
using System.Collections.Generic;

namespace NordaTia.Models.Profile
{
    public class NotificationSettingsModel
    {
        public bool DontDisturbEnabled { get; set; }

        public DateTime DontDisturbFromHour { get; set; }

        public DateTime DontDisturbToHour { get; set; }

        public IEnumerable<DayOfWeek> NotificationDays { get; set; }

        public long OpenShiftsNotificationHour { get; set; }

        public NotificationMethod PreferredMethod { get; set; }

        public bool ReceiveNotifications { get; set; }
    }
}

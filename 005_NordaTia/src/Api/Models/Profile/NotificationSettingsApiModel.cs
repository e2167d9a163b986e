/*
 * A user's notification preferences: quiet hours, notification days, the hour for open-shift
 * notifications, the preferred method and an overall on/off flag.
 */
using NordaTia.Converters;
using NordaTia.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.Profile
{
    public class NotificationSettingsApiModel
    {
        public bool DontDisturbEnabled { get; set; }
        
        /// <summary>
        /// Quiet-hour bounds are DateTime values serialized by JsonTimeConverter rather than the
        /// default DateTime handling.
        /// </summary>
        [JsonConverter(typeof(JsonTimeConverter))]
        public DateTime DontDisturbFromHour { get; set; }
        
        [JsonConverter(typeof(JsonTimeConverter))]
        public DateTime DontDisturbToHour { get; set; }
        
        public IEnumerable<WeekDay> NotificationDays { get; set; }
        
        public long OpenShiftsNotificationHour { get; set; }
        public NotificationMethod PreferredMethod { get; set; }
        public bool ReceiveNotifications { get; set; }
    }
}

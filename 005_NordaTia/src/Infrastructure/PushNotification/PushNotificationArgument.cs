/*
 * Push notification argument keys, each tagged with its value type: TYPE and URL are strings,
 * WEEK_END_DATE is a DateTime, and the three id keys are longs.
 */
using System;
using Common.Infrastructure.PushNotification;

namespace NordaTia.Infrastructure.PushNotification
{
    public enum PushNotificationArgument
    {
        [PushNotificationArgumentAttribute(typeof(string))] TYPE,
        [PushNotificationArgumentAttribute(typeof(DateTime))] WEEK_END_DATE,
        [PushNotificationArgumentAttribute(typeof(long))] SCHEDULE_SHIFT_ID,
        [PushNotificationArgumentAttribute(typeof(long))] AVAILABLE_SHIFT_ID,
        [PushNotificationArgumentAttribute(typeof(long))] MESSAGE_ID,
        [PushNotificationArgumentAttribute(typeof(string))] URL
    }
}

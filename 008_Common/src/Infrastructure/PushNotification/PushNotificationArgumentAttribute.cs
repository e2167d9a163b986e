/*
 * Marks a field with one associated Type, allowed once per field and exposed through the read-only
 * Type property.
 */
using System;

namespace Common.Infrastructure.PushNotification
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PushNotificationArgumentAttribute : Attribute
    {
        public Type Type { get; }

        public PushNotificationArgumentAttribute(Type type)
        {
            Type = type;
        }
    }
}

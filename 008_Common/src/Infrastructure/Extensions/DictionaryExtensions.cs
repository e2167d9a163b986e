/*
 * Reads a push notification argument from a string dictionary and converts it to the type given by
 * the PushNotificationArgumentAttribute looked up for the key on TArgument.
 */
using Common.Infrastructure.PushNotification;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Infrastructure.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// A missing key throws ArgumentException, and a key with no attribute type returns null.
        /// Otherwise Convert.ChangeType converts the string, which throws if the text does not fit
        /// the type.
        /// </summary>
        public static object TryGetValue<TArgument>(this IDictionary<string, string> dict, string key) where TArgument : struct
        {
            object realValue = null;
            if (dict.TryGetValue(key, out var stringValue))
            {
                var mappingTypeAttribute = typeof(TArgument)
                    .GetCustomAttributesOfField<PushNotificationArgumentAttribute>(key)?.SingleOrDefault()?.Type;

                if (mappingTypeAttribute != null)
                {
                    realValue = Convert.ChangeType(stringValue, mappingTypeAttribute);
                }
            }
            else
            {
                throw new ArgumentException("TryGetValue: Can't find push notification argument in dictionary", key);
            }

            return realValue;
        }
    }
}

/*
 * Parses a string into a numeric struct by swapping the app's decimal separator for the current
 * culture's before Convert.ChangeType. For example, "1,5" becomes "1.5". Any failure, including
 * null input, yields default(T).
 */
using System;
using System.Globalization;

namespace Common.Infrastructure.Converters
{
    public static class StringToNumberConverter
    {
        public static T ToNumber<T>(this string value) where T : struct
        {
            try
            {
                var localizedValue = value.Replace(BaseAppSettings.Instance.NumberFormat.NumberDecimalSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                return (T)System.Convert.ChangeType(localizedValue, typeof(T));
            }
            catch
            {
                return default(T);
            }
        }
    }
}

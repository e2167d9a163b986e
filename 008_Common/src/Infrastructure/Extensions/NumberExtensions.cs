/*
 * Formats and parses numbers with the app-wide NumberFormat from BaseAppSettings.Instance instead
 * of the thread culture. Nullable overloads return a caller-supplied default for null, float
 * overloads widen to double and reuse the double versions, and the two parse helpers differ only
 * in how a failed parse is reported.
 */
using Common.Enums;
using System;

namespace Common.Infrastructure.Extensions
{
    /// <summary>
    /// CultureInfo - global PCL versions of CultureInfo has syntax errors
    /// </summary>
    [Obsolete("Move NumberFormat to CultureInfo.Current and use standard ToString method instead")]
    public static class NumberExtensions
    {

        public static string ToNumericString(this double? value, string defaultValue = null) => value == null ? defaultValue : value.Value.ToNumericString();

        /// <summary>
        /// No format string is passed, so the output uses the general format.
        /// </summary>
        public static string ToNumericString(this double value) => value.ToString(BaseAppSettings.Instance.NumberFormat);

        public static string ToNumericString(this float? value, string defaultValue = null) => value == null ? defaultValue : value.Value.ToNumericString();

        /// <summary>
        /// Widening float to double can show binary noise, so 0.1f no longer prints as just 0.1.
        /// </summary>
        public static string ToNumericString(this float value) => ((double)value).ToNumericString();

        public static string ToNumberString(this double value) => value.ToString("N", BaseAppSettings.Instance.NumberFormat);

        public static string ToCurrencyString(this double value) => value.ToString("C", BaseAppSettings.Instance.NumberFormat);

        public static string ToNumberString(this float value) => ((double)value).ToNumberString();

        public static string ToFixedPointString(this double value) => value.ToString("F", BaseAppSettings.Instance.NumberFormat);

        public static string ToFixedPointString(this float value) => ((double)value).ToFixedPointString();

        public static double ParseDouble(this string value)
        {
            // A failed parse, including null or empty input, leaves result at 0, so bad input
            // cannot be told apart from "0".
            double.TryParse(value, System.Globalization.NumberStyles.Float, BaseAppSettings.Instance.NumberFormat, out var result);
            return result;
        }

        /// <summary>
        /// Returns null instead of 0 when parsing fails.
        /// </summary>
        public static double? ParseDoubleNullable(this string value)
        {
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, BaseAppSettings.Instance.NumberFormat, out var result))
            {
                return result;
            }

            return null;
        }

        public static string ToShortString(this double value)
        {
            // Values within 0.01 of a whole number drop decimals: 3.004 gives "3", while 3.5 keeps
            // the format's decimal digits, for example "3.50".
            return value.ToString((Math.Abs(value - Math.Round(value)) < 0.01) ? "N0" : "N",
                BaseAppSettings.Instance.NumberFormat);
        }
    }
}

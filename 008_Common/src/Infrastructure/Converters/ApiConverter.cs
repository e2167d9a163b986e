using System;
using System.Globalization;

namespace Common.Infrastructure.Converters
{
    public static class ApiConverter
    {
        public static string ConvertDateTimeToShortString(DateTime dateTime, string format)
        {
            // The date separator follows the format, "." when the format contains one, otherwise
            // "/"; en-US output uses "/" and is then replaced.
            var delimetor = !string.IsNullOrEmpty(format) && format.Contains(".") ? "." : "/";
            // With "dd.MM.yyyy", 5 March 2024 becomes "05.03.2024".
            return dateTime.ToString(format, new CultureInfo("en-US")).Replace("/", delimetor);
        }

        public static string ConvertDateTimeToLongString(DateTime dateTime, string format)
        {
            // Temporary fix for proper sending to server datetime from ios emulator without clock change, actually in .NET its not required to apply 24 hour format, it applied automatically
            return $"{ConvertDateTimeToShortString(dateTime, format)} 00:00:00 AM";
        }

        public static DateTime ConvertLongStringToDateTime(string str, string format)
        {
            // Only the part before the first space is parsed, so any time part is dropped; blank
            // input gives DateTime.MinValue.
            return string.IsNullOrWhiteSpace(str) ? default(DateTime) : DateTime.ParseExact(str.Split(' ')[0], format, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static double Round(double d, int digits)
        {
            var basis = Math.Pow(10, digits);
            // Truncates toward negative infinity rather than rounding; 2.789 at 2 digits gives
            // 2.78 and -2.781 gives -2.79.
            return Math.Floor(d * basis) / basis;
        }
    }
}

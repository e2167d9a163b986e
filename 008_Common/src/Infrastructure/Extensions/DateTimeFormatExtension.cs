/*
 * Switches a DateTimeFormatInfo between 12-hour and 24-hour patterns for both short and long time
 * formats.
 */
using System.Globalization;

namespace Common.Infrastructure.Extensions
{
    public static class DateTimeFormatExtension
    {
        /// <summary>
        /// The short 12-hour pattern pads the hour ("09:05 AM"), while the long patterns do not
        /// ("9:05:30 AM", "9:05:30").
        /// </summary>
        private const string ShortTimePattern12 = "hh:mm tt";
        private const string ShortTimePattern24 = "HH:mm";
        private const string LongTimePattern12 = "h:mm:ss tt";
        private const string LongTimePattern24 = "H:mm:ss";

        /// <summary>
        /// The format info is changed in place, so it must not be read-only.
        /// </summary>
        public static void ApplyTimeFormat(this DateTimeFormatInfo formatInfo, bool is24HoursTimeFormat)
        {
            formatInfo.ShortTimePattern = is24HoursTimeFormat ? ShortTimePattern24 : ShortTimePattern12;
            formatInfo.LongTimePattern = is24HoursTimeFormat ? LongTimePattern24 : LongTimePattern12;
        }
    }
}

/*
 * Turns a shift date into an upper-cased heading made of the weekday name, the abbreviated month
 * and a two-digit day.
 */
using System;
using System.Globalization;
using Common.UI.Converters;

namespace NordaTia.Converters
    {
    public class ShiftDateToStringConverter : BaseValueConverter<DateTime, string>
        {
        public override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
            {
            // The formatting ignores the culture argument and uses the current thread culture for
            // the day and month names.
            return value.ToString("dddd, MMM dd").ToUpper();
            }
        }
    }

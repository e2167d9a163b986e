/*
 * Formats a double for display and, when ShowPlus is set, prefixes strictly positive values with a
 * plus sign.
 */
using System;
using System.Globalization;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;

namespace NordaTia.Converters
    {
    public class DoubleToStringConverter : BaseValueConverter<double, string>
        {
        public bool ShowPlus { get; set; }

        public override string Convert(double value, Type targetType, object parameter, CultureInfo culture)
            {
            // The negated test covers zero, negatives and NaN, so those never get a "+". With
            // ShowPlus on, 2.5 becomes "+" followed by its number string.
            if ( !ShowPlus || !( value > 0 ) )
                return value.ToNumberString();

            return $"+{value.ToNumberString()}";
            }
        }
    }

/*
 * Turns an enabled flag into opacity: true gives full opacity 1, and false gives OpacityValue,
 * which is 0.6 unless set.
 */
using System;
using System.Globalization;

namespace Common.UI.Converters
{
    public class DisableOpacityConverter : BaseValueConverter<bool, double>
    {
        public double OpacityValue { get; set; } = 0.6;
        
        public override double Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? 1 : OpacityValue;
        }
    }
}

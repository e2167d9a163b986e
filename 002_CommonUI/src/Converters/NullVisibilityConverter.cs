/*
 * Yields true only when the bound value is null, the inverse of the non-null converter;
 * ConvertBack hands the input back unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Common.UI.Converters
{
    public class NullVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

/*
 * Binding converter that negates a bool in both directions, so a bool property can bind to its
 * opposite.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Common.Infrastructure.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Anything that is not a bool, including null, fails the cast and yields false
                // instead of throwing.
                return !((bool)value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return !((bool)value);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Adapts IValueConverter to typed overloads. Null or a value of the expected type reaches the
 * typed method, with null passed as that type's default. Any other value yields the opposite
 * side's default, e.g. 0.0 for a double target. ConvertBack returns default(TSource) unless a
 * subclass overrides it.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Common.UI.Converters
{
    public abstract class BaseValueConverter<TSource, TDest> : IValueConverter
    {
        public abstract TDest Convert(TSource value, Type targetType, object parameter, CultureInfo culture);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || value is TSource ? Convert(value == null ? default(TSource) : (TSource)value, targetType, parameter, culture) : (object)default(TDest);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || value is TDest ? ConvertBack(value == null ? default(TDest) : (TDest)value, targetType, parameter, culture) : (object)default(TSource);
        }

        public virtual TSource ConvertBack(TDest value, Type targetType, object parameter, CultureInfo culture)
        {
            return default(TSource);
        }
    }
}

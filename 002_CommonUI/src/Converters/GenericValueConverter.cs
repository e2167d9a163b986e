/*
 * Wraps delegates as a binding converter. A value that is not of the delegate's input type,
 * including null, is passed through unchanged instead of converted.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Common.UI.Converters
{
    public class GenericValueConverter<TSource, TConverted> : IValueConverter
    {
        private readonly Func<TSource, TConverted> _convert;
        private readonly Func<TConverted, TSource> _convertBack;
        public GenericValueConverter(Func<TSource,TConverted> convert)
        {
            _convert = convert;
        }
        public GenericValueConverter(Func<TSource, TConverted> convert, Func<TConverted, TSource> convertBack) : this(convert)
        {
            _convertBack = convertBack;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TSource converted)) return value;
            return _convert(converted);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An instance built with the one-argument constructor has no back delegate, so
            // ConvertBack passes the value through as well.
            if (!(value is TConverted converted) || _convertBack == null) return value;
            return _convertBack(converted);
        }
    }
}

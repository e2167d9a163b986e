/*
 * True only for a non-null collection with at least one item; null and non-collection values give
 * false.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Common.UI.Converters
{
    public class IsNotEmptyConverter : BaseValueConverter<ICollection, bool>
    {
        public override bool Convert(ICollection value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.Count > 0;
        }
    }
}

/*
 * Reports whether a collection has no items. A null collection counts as empty unless NotNull is
 * true. A non-collection value gives false.
 */
using System;
using System.Collections;
using System.Globalization;

namespace Common.UI.Converters
{
    public class IsEmptyConverter : BaseValueConverter<ICollection, bool>
    {
        public bool NotNull { get; set; }
        public override bool Convert(ICollection value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? !NotNull : value.Count == 0;
        }
    }
}

/*
 * Zebra-stripes list rows: odd int indexes get the shared gray background color, and everything
 * else is white.
 */
using System;
using System.Globalization;
using static Common.Resources.AppResources;
using Xamarin.Forms;

namespace Common.UI.Converters
{
    public class RowIndexToCellBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var skin = Color.White;
            // C#'s remainder keeps the sign, so -1 % 2 is -1 and negative odd indexes stay white.
            if (value is int row && row % 2 == 1)
            {
                skin = Colors.GrayBackground;
            }

            return skin;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

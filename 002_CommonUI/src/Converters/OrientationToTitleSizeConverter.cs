/*
 * Produces a title margin from page orientation: left 80, right 20, bottom 0 and a
 * platform-dependent top, with the right widened to 80 in landscape.
 */
using System;
using Common.Enums;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;

namespace Common.UI.Converters
{
    public class OrientationToTitleSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var defaultMargin =
                new Thickness(80, DeviceExtensions.OnPlatform<int>(20, 0, 0), 20, 0);


            // Any value that is not a PageOrientation keeps the portrait margin.
            if (value is PageOrientation && !((PageOrientation)value).IsPortrait())
            {
                defaultMargin.Right = 80;
            }

            return defaultMargin;
		}

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
    }
}

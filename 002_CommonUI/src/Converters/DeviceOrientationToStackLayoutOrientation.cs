/*
 * Maps a PageOrientation to a StackLayout direction: portrait stacks vertically and landscape
 * horizontally.
 */
using System;
using System.Globalization;
using Common.Enums;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;

namespace Common.UI.Converters
{
    public class DeviceOrientationToStackLayoutOrientation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ((PageOrientation) value).IsPortrait()
                    ? StackOrientation.Vertical
                    : StackOrientation.Horizontal;
            }
            catch
            {
                // A null or non-PageOrientation value fails the cast and falls back to vertical.
                return StackOrientation.Vertical;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back throws.
            throw new NotImplementedException();
        }
    }
}

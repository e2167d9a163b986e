/*
 * Picks a logo height from device idiom and page orientation. Phones get 66 in portrait and 55 in
 * landscape; other idioms get 120 and 80. Values are returned as boxed ints.
 */
using System;
using System.Globalization;
using Common.Enums;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;

namespace Common.UI.Converters
{
    public class OrientationToLogoImageHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var conditionalValues = (PageOrientation) value;

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    return conditionalValues.IsPortrait() ? 66 : 55;
                }
                else
                {
                    return conditionalValues.IsPortrait() ? 120 : 80;
                }
            }
            catch
            {
                // A null or non-PageOrientation value lands here and gets the landscape height for
                // the idiom.
                return Device.Idiom == TargetIdiom.Phone ? 55 : 80;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

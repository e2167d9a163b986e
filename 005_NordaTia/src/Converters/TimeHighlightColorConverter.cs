/*
 * Picks the text color for a time: red when the bound flag is true, black otherwise.
 */
using System;
using System.Globalization;
using Common.UI.Converters;
using static NordaTia.Resources.AppResources.Colors;
using Xamarin.Forms;

namespace NordaTia.Converters
    {
    public class TimeHighlightColorConverter : BaseValueConverter<bool, Color>
        {
        public override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
            {
            if ( !value )
                return Color.Black;
            return AppColors.Red;
            }
        }
    }

/*
 * Maps a shift request type to a display color.
 */
using System;
using System.Globalization;
using Common.UI.Converters;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources.Colors;
using Xamarin.Forms;

namespace NordaTia.Converters
    {
    public class RequestTypeColorConverter : BaseValueConverter<ShiftRequestType, Color>
        {
        public override Color Convert(ShiftRequestType value, Type targetType, object parameter, CultureInfo culture)
            {
            switch ( value )
                {
                case ShiftRequestType.Swap:
                    return AppColors.Blue;
                // Every value other than Swap maps to green, including any value not defined in
                // the enum, so only swaps are shown in blue.
                default:
                    return AppColors.Green;
                }
            }
        }
    }

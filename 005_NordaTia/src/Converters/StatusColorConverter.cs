/*
 * Maps shift statuses to colors. Pending is gray, a pending offer is green and a pending swap is
 * blue.
 */
using System;
using System.Globalization;
using Common.UI.Converters;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources.Colors;
using Xamarin.Forms;

namespace NordaTia.Converters
    {
    public class StatusColorConverter : BaseValueConverter<ShiftStatus, Color>
        {
        public override Color Convert(ShiftStatus value, Type targetType, object parameter, CultureInfo culture)
            {
            switch ( value )
                {
                case ShiftStatus.Pending:
                    return AppColors.AdditionalGray;
                case ShiftStatus.PendingOffer:
                    return AppColors.Green;
                case ShiftStatus.PendingSwap:
                    return AppColors.Blue;
                default:
                    // Every other status gets the zero-initialized Color struct rather than a
                    // palette color, so the binding still receives a value.
                    return default( Color );
                }
            }
        }
    }

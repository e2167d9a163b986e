/*
 * Maps shift statuses to localized label text.
 */
using System;
using System.Globalization;
using Common.UI.Converters;
using NordaTia.Models.Enums;
using NordaTia.Resources.Multilingual;

namespace NordaTia.Converters
    {
    public class StatusTextConverter : BaseValueConverter<ShiftStatus, string>
        {
        public override string Convert(ShiftStatus value, Type targetType, object parameter, CultureInfo culture)
            {
            switch ( value )
                {
                case ShiftStatus.Pending:
                    return Labels.Pending;
                case ShiftStatus.PendingOffer:
                // Offers and swaps share one "pick up pending" label, while plain Pending has its
                // own.
                case ShiftStatus.PendingSwap:
                    return Labels.PickUpPending;
                default:
                    // Any non-pending status returns null, which a bound label shows as empty.
                    return null;
                }
            }
        }
    }

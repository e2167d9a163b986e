/*
 * Reports whether a shift status is one of the three pending states, for use in visibility or
 * enabled bindings.
 */
using System;
using System.Globalization;
using Common.UI.Converters;
using NordaTia.Models.Enums;

namespace NordaTia.Converters
    {
    public class StatusPendingConverter : BaseValueConverter<ShiftStatus, bool>
        {
        public override bool Convert(ShiftStatus value, Type targetType, object parameter, CultureInfo culture)
            {
            switch ( value )
                {
                case ShiftStatus.Pending:
                case ShiftStatus.PendingOffer:
                case ShiftStatus.PendingSwap:
                    return true;
                // Any status other than the three pending states, including values not defined in
                // the enum, yields false.
                default:
                    return false;
                }
            }
        }
    }

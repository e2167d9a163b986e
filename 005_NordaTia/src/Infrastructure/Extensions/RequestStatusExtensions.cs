/*
 * Turns a time-off request status into a calendar colour and a localized label for display.
 * Approved statuses share the strong red, and pending and closed statuses share the light red.
 * Default and unknown values get gray.
 */
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using System;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.Extensions
{
    public static class RequestStatusExtensions
    {
        /// <summary>
        /// Approved and ApprovedCancelled both map to red, so the colour does not show the
        /// cancellation. Only ToUIString tells them apart.
        /// </summary>
        public static Color GetColor(this RequestStatus requestStatus)
        {
            switch (requestStatus)
            {
                case RequestStatus.Approved:
                case RequestStatus.ApprovedCancelled:
                    {
                        return Colors.Calendar.Red;
                    }

                case RequestStatus.Pending:
                case RequestStatus.Denied:
                case RequestStatus.Cancelled:
                case RequestStatus.Expired:
                    {
                        return Colors.Calendar.LightRed;
                    }

                case RequestStatus.Default:
                default:
                    {
                        return Colors.Calendar.Gray;
                    }
            }
        }

        /// <summary>
        /// Unlike GetColor, an unknown value throws ArgumentOutOfRangeException here instead of
        /// falling back. Default yields an empty label rather than an error.
        /// </summary>
        public static string ToUIString(this RequestStatus requestStatus)
        {
            switch (requestStatus)
            {
                case RequestStatus.Default:
                {
                    return string.Empty;
                }

                case RequestStatus.Approved:
                {
                    return Labels.Approved;
                }

                case RequestStatus.Pending:
                {
                    return Labels.RequestPending;
                }

                case RequestStatus.Denied:
                {
                    return Labels.RequestDenied;
                }

                case RequestStatus.Cancelled:
                {
                    return Labels.RequestCanceled;
                }

                case RequestStatus.Expired:
                {
                    return Labels.RequestExpired;
                }

                case RequestStatus.ApprovedCancelled:
                {
                    // Joins two labels with a space, so ApprovedCancelled reads as the approved
                    // text followed by the cancelled text.
                    return Labels.Approved + " " + Labels.RequestCanceled;
                }

                default:
                    {
                        throw new ArgumentOutOfRangeException(nameof(requestStatus), requestStatus, null);
                    }

            }
        }
    }
}

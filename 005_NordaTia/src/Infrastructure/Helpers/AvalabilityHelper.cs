/*
 * Builds the availability types a user can pick on the add-availability screen, and binds each one
 * to the same command supplied by the caller.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NordaTia.Models.Enums;
using NordaTia.ViewModels.MyTime.AddAvalability;

namespace NordaTia.Infrastructure.Helpers
{
    public static class AvalabilityHelper
    {
        public static IList<AvailabilityViewModel> GetAvalabilityTypes(ICommand selectedCommand)
        {
            // Not available and available are always offered, in that order.
            var availabilityTypes = new List<AvailabilityViewModel>
            {
                new AvailabilityViewModel
                {
                    AvailabilityType = AvailabilityType.NotAvailable,
                    SelectCommand = selectedCommand
                },
                new AvailabilityViewModel
                {
                    AvailabilityType = AvailabilityType.Available,
                    SelectCommand = selectedCommand
                }
            };

            // Preferred is appended last only when the preferred-time feature is enabled in the
            // user controls, so the list holds two or three options.
            if (AppSettings.Instance.UserControls.PreferredTimeEnabled)
            {
                availabilityTypes.Add(new AvailabilityViewModel
                {
                    AvailabilityType = AvailabilityType.Preferred,
                    SelectCommand = selectedCommand
                });
            }

            return availabilityTypes;
        }
    }
}

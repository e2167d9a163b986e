/*
 * Flattens a list of days into one list of row view models for the availability list. Each day
 * gets a header row, then one row per availability with the first row of the day flagged, and an
 * empty spacer row between days.
 */
using System.Collections.Generic;
using System.Linq;
using Common.ViewModels;
using NordaTia.Models.MyTime;
using NordaTia.ViewModels.MyTime.Availability;
using NordaTia.ViewModels.Shared;

namespace NordaTia.Infrastructure.Helpers
{
    public static class AvailabilityHelper
    {
        public static IList<BaseViewModel> GetAvailabilityItems(IList<AvailabilityDayModel> availabilityDayModels, bool isViewOnly)
        {
            var items = availabilityDayModels
                .SelectMany((day, dayIndex) =>
                {
                    var dayItems = day.AvailabilitiesForDay
                        .Select<DefaultAvailabilityModel, BaseViewModel>((availability, availabilityIndex) => new DefaultAvailabilityItemViewModel(isViewOnly){
                            Model = availability,
                            IsFirst = availabilityIndex == 0
                        })
                        .Prepend(new AvailabilityDayHeaderItemViewModel
                        {
                            Model = day
                        });

                    // No spacer is added after the final day, so two days give header, rows,
                    // spacer, header, rows.
                    return day != availabilityDayModels.Last() ? dayItems.Append(new EmptyCellViewModel()) : dayItems;
                })
                    .ToList();

            // Editable lists get an extra spacer at the very top, while view-only lists begin with
            // the first header.
            if (!isViewOnly)
            {
                items.Insert(0, new EmptyCellViewModel());
            }

            return items;
        }
    }
}

/*
 * Builds the legend rows for the calendar details panel. First come checkable rows for shifts, not
 * available, pending available and, when the feature is on, preferred. Each checkable row starts
 * checked unless calendar settings mark that type hidden, and IsChecked and InitialState come from
 * the same flag. An empty spacer row follows, then two non-checkable rows explaining the
 * blackout-day marker and the multiple-events marker. Every row carries one or two colored
 * markers, some with captions.
 */
using System.Collections.Generic;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyTime.Calendar;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.Helpers
{
    public static class CalendarDetailsHelper
    {
        public static List<CheckableItemViewModel> GenerateItems()
        {
            // Settings store a hidden flag per type, so each row's checked state is the negation
            // of its flag.
            var settings = AppSettings.Instance.CalendarSettings;
            var items = new List<CheckableItemViewModel>();

            // The shift row has a single uncaptioned marker and no separator below it.
            var shift = new CalendarDetailsSelectableModel
            {
                AvailabilityType = Labels.Shifts,
                Model = AvailabilityType.Shift,
                IsChecked = !settings.IsShiftHidden,
                InitialState = !settings.IsShiftHidden,
                Markers = new List<MarkerViewModel>
                {
                    new MarkerViewModel
                    {
                        Color = AvailabilityType.Shift.GetColor()
                    }
                },
                HasBottomSeparator = false
            };
            items.Add(shift);

            // The not available row shows two captioned markers, approved and pending, each
            // colored by the matching enum value.
            var notAvailable = new CalendarDetailsSelectableModel
            {
                AvailabilityType = Labels.NotAvailable,
                Model = AvailabilityType.NotAvailable,
                IsChecked = !settings.IsNotAvailableHidden,
                InitialState = !settings.IsNotAvailableHidden,
                Markers = new List<MarkerViewModel>
                {
                    new MarkerViewModel
                    {
                        Color = AvailabilityType.NotAvailable.GetColor(),
                        Name = Labels.Approved
                    },
                    new MarkerViewModel
                    {
                        Color = AvailabilityType.NotAvailablePending.GetColor(),
                        Name = Labels.RequestPending
                    }
                },
                HasBottomSeparator = false
            };
            items.Add(notAvailable);

            // HasBottomSeparator is left at its default here. It is set to true further down only
            // when preferred time is disabled, because this row is then the last checkable row.
            var availablePending = new CalendarDetailsSelectableModel
            {
                AvailabilityType = Labels.PendingAvailable,
                Model = AvailabilityType.AvailablePending,
                IsChecked = !settings.IsPendingAvailableHidden,
                InitialState = !settings.IsPendingAvailableHidden,
                Markers = new List<MarkerViewModel>
                {
                    new MarkerViewModel
                    {
                        Color = AvailabilityType.AvailablePending.GetColor(),
                        BorderColor = Resources.AppResources.Colors.Calendar.PastBorderGray
                    }
                }
            };
            items.Add(availablePending);

            // The bottom separator goes under whichever checkable row ends up last: preferred when
            // the feature is on, otherwise pending available. The spacer row is added in both
            // branches, so it always sits between the checkable rows and the legend-only rows.
            if (AppSettings.Instance.UserControls.PreferredTimeEnabled)
            {
                var preference = new CalendarDetailsSelectableModel
                {
                    AvailabilityType = Labels.Preferred,
                    Model = AvailabilityType.Preferred,
                    IsChecked = !settings.IsPreferredHidden,
                    InitialState = !settings.IsPreferredHidden,
                    Markers = new List<MarkerViewModel>
                    {
                        new MarkerViewModel
                        {
                            Color = AvailabilityType.Preferred.GetColor(),
                            Name = Labels.Approved
                        },
                        new MarkerViewModel
                        {
                            Color = AvailabilityType.PreferredPending.GetColor(),
                            Name = Labels.RequestPending
                        }
                    },
                    HasBottomSeparator = true
                };
                items.Add(preference);

                AddEmptyViewMode(items);
            }
            else
            {
                AddEmptyViewMode(items);
                // This runs after the row was added to the list. The list holds a reference to the
                // same object, so the change still shows.
                availablePending.HasBottomSeparator = true;
            }

            // The blackout marker is drawn as a white fill with a black border and the blackout
            // text inside it.
            var blackout = new CalendarDetailsNotSelectableModel
            {
                AvailabilityType = Labels.BlackoutDay,
                Markers = new List<MarkerViewModel>
                {
                    new MarkerViewModel
                    {
                        Color = Color.White,
                        BorderColor = Color.Black,
                        Content = Labels.BlackoutMarkerText
                    }
                },
                HasBottomSeparator = false
            };
            items.Add(blackout);

            // The orange marker stands for a day holding several event types, and the description
            // names the types that can combine.
            var multipleEvents = new CalendarDetailsNotSelectableModel
            {
                AvailabilityType = Labels.MultipleEvents,
                Description = $"{Labels.NotAvailable}, {Labels.PendingAvailable}, {Labels.Preferred}",
                Markers = new List<MarkerViewModel>
                {
                    new MarkerViewModel
                    {
                        Color = Resources.AppResources.Colors.Calendar.Orange
                    }
                },
                HasBottomSeparator = true
            };
            items.Add(multipleEvents);

            return items;
        }

        /// <summary>
        /// Appends the empty row that separates the checkable rows from the legend-only rows.
        /// </summary>
        private static void AddEmptyViewMode(List<CheckableItemViewModel> models)
        {
            models.Add(new EmptyCalendarDetailsModel());
        }
    }
}

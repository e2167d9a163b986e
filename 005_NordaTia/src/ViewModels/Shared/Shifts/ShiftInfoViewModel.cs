/*
 * Turns a shift model into labelled info rows for display, with an optional co-workers row that
 * opens the co-workers page. SetShiftModel builds the rows in a fixed order, drops those without a
 * value through RemoveEmptyItems, and only then assigns InfoItems. IsSeparatedFromNext marks group
 * breaks, and removal moves a break up to the preceding row so the groups stay divided.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure;
using Common.Services;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Shift;
using NordaTia.Pages.CoWorkers;
using NordaTia.Resources.Multilingual;

namespace NordaTia.ViewModels.Shared.Shifts
{
    public class ShiftInfoViewModel : BaseShiftInfoViewModel<ShiftInfoItemViewModel>
    {
        public void SetShiftModel(ShiftModel shiftModel, bool showCoworkers = true, bool isTimeHighlighted = false)
        {
            var infoItems = new List<ShiftInfoItemViewModel>
            {
                new ShiftInfoItemViewModel
                {
                    // Date shows the full weekday, full month name and two-digit day. In and Out
                    // share the highlight flag, and Out and Total may be null and are then
                    // dropped.
                    Label = Labels.Location,
                    Value = shiftModel.LocationName,
                    IsSeparatedFromNext = true
                },
                new ShiftInfoItemViewModel
                {
                    Label = Labels.Date,
                    Value = shiftModel.ShiftStartDate.ToString("dddd, MMMM dd"),
                    IsSeparatedFromNext = true
                },
                new ShiftInfoItemViewModel
                {
                    Label = Labels.In,
                    Value = shiftModel.InTime.ToShortTimeString(),
                    IsHighlighted = isTimeHighlighted
                },
                new ShiftInfoItemViewModel
                {
                    Label = Labels.Out,
                    Value = shiftModel.OutTime?.ToShortTimeString(),
                    IsHighlighted = isTimeHighlighted
                },
                new ShiftInfoItemViewModel
                {
                    Label = Labels.Total,
                    Value = shiftModel.Hours != null ? TimeSpan.FromHours((double) shiftModel.Hours).ToHoursString() : null,
                    IsSeparatedFromNext = true
                },
                new ShiftInfoItemViewModel
                {
                    Label = Labels.Position,
                    Value = shiftModel.PositionName,
                    IsSeparatedFromNext = true
                },
                new ShiftInfoItemViewModel
                {
                    Label = Labels.Station,
                    Value = shiftModel.StationName,
                    IsSeparatedFromNext = true
                }
            };
            if (showCoworkers && IsCoworkersVisible)
            {
                // Captured for the command; true only when the runtime type is ScheduleShiftModel.
                var isMyShift = shiftModel is ScheduleShiftModel;
                infoItems.Add(new ShiftInfoItemViewModel
                {
                    Label = Labels.CoWorkers,
                    Value = Labels.SeeDetails,
                    Command = new ThreadSafeCommand(async () =>
                        await Nav.Instance.Push(() => new CoworkersPage(shiftModel.Id, isMyShift))
                            .ConfigureAwait(false))
                });
            }

            RemoveEmptyItems(infoItems);

            InfoItems = infoItems;
        }

        /// <summary>
        /// After removing index i, i-- makes the loop revisit that index, which now holds the next
        /// row. A removed row's separator moves to the row now at i when i &gt; 0. Example: if
        /// Total at index 4 is empty, it is removed, i becomes 3 and Out gets the separator. The
        /// final row's separator is always cleared.
        /// </summary>
        protected override void RemoveEmptyItems(IList<ShiftInfoItemViewModel> infoItems)
        {
            for (var i = 0; i < infoItems.Count; i++)
            {
                var item = infoItems[i];
                if (string.IsNullOrWhiteSpace(item.Value))
                {
                    infoItems.Remove(item);

                    i--;
                    if (i > 0 && item.IsSeparatedFromNext)
                    {
                        infoItems[i].IsSeparatedFromNext = true;
                    }
                }
            }

            infoItems.Last().IsSeparatedFromNext = false;
        }
    }
}

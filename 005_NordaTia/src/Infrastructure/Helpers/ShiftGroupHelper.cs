/*
 * Turns a flat list of shifts into display groups, one per run of the same start date and location
 * after sorting. Each group gets item view models from the caller's factory and flags that control
 * the date and location headers. A notes flag is computed once all groups exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NordaTia.Models.Shift;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.Shared.Shifts;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ShiftGroupHelper
    {
        /// <summary>
        /// Returns an empty list for an empty input. TModel needs a parameterless constructor so
        /// that a placeholder item with Id -1 can be created.
        /// </summary>
        public static IList<ShiftGroupViewModel> CreateGroups<TModel, TViewModel>(IEnumerable<TModel> shifts, bool messageCenterEnabled, Func<TModel, TViewModel> newItem, Func<DateTime, Task> openShiftNoteAction) where TModel : ShiftModel, new() where TViewModel : BaseShiftItemViewModel
        {
            var groups = new List<ShiftGroupViewModel>();

            if (shifts.Any())
            {
                //Start first
                ShiftGroupViewModel currentModel = null;
                DateTime lastDate = DateTime.MinValue;
                string lastLocation = string.Empty;

                // Sorting by date, then start time, then location means one date can produce
                // several groups for the same location. For example, Mon A 8:00, Mon B 9:00 and
                // Mon A 10:00 give three groups.
                var sortedShifts = shifts
                                  .OrderBy(x => x.ShiftStartDate)
                                  .ThenBy(x => x.InTime)
                                  .ThenBy(x => x.LocationName)
                                  .ToList();

                //if other locations include more than 1z, show divider
                var otherLocations = sortedShifts.Select(x => x.LocationName).Distinct();
                // Location headers show on every group or on none, depending only on whether the
                // whole list has more than one distinct location.
                bool isLocationVisible = otherLocations.Count() > 1;

                sortedShifts.ForEach(shift =>
                {
                    // lastDate starts at DateTime.MinValue, so the first shift always opens a
                    // group with its date visible.
                    if (lastDate != shift.ShiftStartDate ||
                        lastLocation != shift.LocationName)
                    {
                        if (currentModel != null)
                        {
                            // A placeholder is appended only to a group that closes because the
                            // date changes. It is not added when only the location changes, nor to
                            // the final group. For Mon A, Mon B, Tue A, only the Mon B group gets
                            // one.
                            if (lastDate != shift.ShiftStartDate)
                            {
                                //Add the no shift place holder
                                currentModel.Add(newItem(new TModel { Id = -1 }));
                            }

                            groups.Add(currentModel);
                        }

                        currentModel = ShiftGroupViewModel.FromModel(shift, openShiftNoteAction);
                        // Only the first group of each date shows the date.
                        currentModel.IsDateVisible = lastDate != shift.ShiftStartDate;
                        currentModel.IsLocationVisible = isLocationVisible;
                        lastDate = shift.ShiftStartDate;
                        lastLocation = shift.LocationName;
                    }

                    currentModel.Add(newItem(shift));
                });

                //Add the last group
                if (currentModel != null)
                {
                    groups.Add(currentModel);
                }

                groups.ForEach(shiftGroup =>
                {
                    // A group is flagged when any shift starting on the group's Date has notes and
                    // the message center is enabled, so groups with the same Date share the same
                    // flag.
                    shiftGroup.HasNotes = ModelHasNotes(sortedShifts, shiftGroup.Date, messageCenterEnabled);
                });
            }

            return groups;
        }

        static bool ModelHasNotes<TModel>(List<TModel> sortedShifts, DateTime lastDate, bool messageCenterEnabled) where TModel : ShiftModel, new()
        {
            return sortedShifts.Where(x => x.ShiftStartDate == lastDate).Any(x => x.HasShiftNotes) && messageCenterEnabled;
        }
    }
}

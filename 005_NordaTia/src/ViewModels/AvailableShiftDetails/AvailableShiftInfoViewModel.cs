/*
 * Builds the detail rows for a shift that may have a swap counterpart, with each row pairing the
 * shift's value and the swap shift's value under one label. SetShiftModel adds rows in a fixed
 * order: location, date, in, out, total, position and station, plus coworkers when the base class
 * allows. RemoveEmptyItems then drops rows whose two values are both blank and repairs the group
 * separators. Only after that is the list published to InfoItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.Models.Shift;
using NordaTia.Pages.CoWorkers;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.ViewModels.AvailableShiftDetails
{
    public class AvailableShiftInfoViewModel : BaseShiftInfoViewModel<AvailableShiftInfoItemViewModel>
    {
        #region Methods

        public void SetShiftModel(AvailableShiftDetailsModel shiftModel)
        {
            var infoItemViewModels = new List<AvailableShiftInfoItemViewModel>();

            // IsVisibleOnlyOneValue is set only on this row, when the swap shift's location ID
            // equals this shift's.
            infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
            {
                Label = Labels.Location,
                Value = shiftModel.LocationName,
                SecondValue = shiftModel.SwapInfo?.LocationName,
                IsVisibleOnlyOneValue = shiftModel.LocationId == shiftModel.SwapInfo?.LocationId,
                IsSeparatedFromNext = true
            });
            infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
            {
                Label = Labels.Date,
                Value = shiftModel.ShiftStartDate.ToString("ddd, MMM dd"),
                SecondValue = shiftModel.SwapInfo?.ShiftStartDate.ToString("ddd, MMM dd"),
                IsSeparatedFromNext = true
            });
            // In and Out carry no separator, so In, Out and Total form one group. Both rows are
            // highlighted when OverridesNaAvailability is set.
            infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
            {
                Label = Labels.In,
                Value = shiftModel.InTime.ToShortTimeString(),
                SecondValue = shiftModel.SwapInfo?.InTime.ToShortTimeString(),
                IsHighlighted = shiftModel.OverridesNaAvailability
            });
            infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
            {
                Label = Labels.Out,
                Value = shiftModel.OutTime?.ToShortTimeString(),
                SecondValue = shiftModel.SwapInfo?.OutTime?.ToShortTimeString(),
                IsHighlighted = shiftModel.OverridesNaAvailability
            });
            // A missing hour count gives null so the row can be dropped; otherwise the value is
            // the ToNumberString text, a space, and the Hours label.
            infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
            {
                Label = Labels.Total,
                Value = shiftModel.Hours != null ? shiftModel.Hours.Value.ToNumberString() + " " + Labels.Hours : null,
                SecondValue = shiftModel.SwapInfo?.Hours != null ? shiftModel.SwapInfo.Hours.Value.ToNumberString() + " " + Labels.Hours : null,
                IsSeparatedFromNext = true
            });
            infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
            {
                Label = Labels.Position,
                Value = shiftModel.PositionName,
                SecondValue = shiftModel.SwapInfo?.PositionName,
                IsSeparatedFromNext = true
            });
            infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
            {
                Label = Labels.Station,
                Value = shiftModel.StationName,
                SecondValue = shiftModel.SwapInfo?.StationName,
                IsSeparatedFromNext = true
            });

            if (IsCoworkersVisible)
            {
                // The fixed See details text keeps this row from ever being removed. The second
                // link exists only with swap info and opens the swap shift's coworkers with the
                // flag set to true.
                infoItemViewModels.Add(new AvailableShiftInfoItemViewModel
                {
                    Label = Labels.CoWorkers,
                    Value = Labels.SeeDetails,
                    SecondValue = shiftModel.SwapInfo != null ? Labels.SeeDetails : null,
                    Command = new ThreadSafeCommand(async () =>
                    {
                        await Nav.Instance.Push(() => new CoworkersPage(shiftModel.Id, false), null, true).ConfigureAwait(false);
                    }),
                    SecondCommand = shiftModel.SwapInfo == null ? null : new ThreadSafeCommand(async () =>
                    {
                        // SwapInfo is dereferenced only when this command runs; the command exists
                        // only when swap info is present.
                        await Nav.Instance.Push(() => new CoworkersPage(shiftModel.SwapInfo.Id, true), null, true).ConfigureAwait(false);
                    })
                });
            }

            RemoveEmptyItems(infoItemViewModels);

            // Assigned only after cleanup, so bindings receive the final list.
            InfoItems = infoItemViewModels;
        }

        protected override void RemoveEmptyItems(IList<AvailableShiftInfoItemViewModel> infoItems)
        {
            for (int i = 0; i < infoItems.Count; i++)
            {
                AvailableShiftInfoItemViewModel infoItemViewModel = infoItems[i];

                if (string.IsNullOrWhiteSpace(infoItemViewModel.Value)
                    && string.IsNullOrWhiteSpace(infoItemViewModel.SecondValue))
                {
                    // Removal shifts the next item into index i. Stepping i back makes the loop
                    // increment revisit that index, and meanwhile leaves i on the item before the
                    // gap. If the removed row ended a group, that item takes over its separator,
                    // except at index 0. Example: removing an empty Total row at index 4 leaves i
                    // at 3, so Out becomes separated from Position.
                    infoItems.Remove(infoItemViewModel);

                    //Update IsSeparatedFromNext for prev line
                    i--;
                    if (i > 0 && infoItemViewModel.IsSeparatedFromNext)
                    {
                        infoItems[i].IsSeparatedFromNext = true;
                    }
                }
            }

            //Remove IsSeparatedFromNext for last line
            if (infoItems.Any())
            {
                infoItems.Last().IsSeparatedFromNext = false;
            }
        }

        #endregion
    }

    public class AvailableShiftInfoItemViewModel : ShiftInfoItemViewModel
    {
        #region Properties

        public string SecondValue { get; set; }

        public bool IsVisibleOnlyOneValue { get; set; }

        public ICommand SecondCommand { get; set; }

        /// <summary>
        /// The second value is shown in the main orange only when it has a command; otherwise it
        /// stays black.
        /// </summary>
        public Color SecondValueColor => SecondCommand == null ? Color.Black : AppColors.MainOrange;

        #endregion
    }
}

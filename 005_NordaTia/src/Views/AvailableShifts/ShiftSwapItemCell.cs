/*
 * Swap cell variant with a shorter swap-info row, 60 or 90 by OnDevice, and its location label
 * hidden.
 */
using Common.Infrastructure.Extensions;

namespace NordaTia.Views.AvailableShifts
{
    public class ShiftSwapItemCell : ShiftSwapWithLocationItemCell
    {
        protected override double SwapInfoHeight => 60.OnDevice(90);

        protected override void BuildLayout()
        {
            base.BuildLayout();

            SwapInfo.ShowLocationLabel = false;
        }
    }
}

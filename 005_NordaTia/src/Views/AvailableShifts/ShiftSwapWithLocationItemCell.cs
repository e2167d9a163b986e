/*
 * Adds a swap-info row to the shift cell. The row is inserted just above the grid's last row, and
 * the cell's content height grows by the row's height.
 */
using Common.Infrastructure.Extensions;
using Xamarin.Forms;

namespace NordaTia.Views.AvailableShifts
{
    public class ShiftSwapWithLocationItemCell : ShiftItemCell
    {
        protected SwapInfoView SwapInfo;

        protected override double ContentHeight => base.ContentHeight + SwapInfoHeight;
        protected virtual double SwapInfoHeight => 70.OnDevice(100);

        protected override void Initialize()
        {
            SwapInfo = new SwapInfoView { HeightRequest = SwapInfoHeight };
            Subviews.Add(SwapInfo);

            base.Initialize();

            // Inserting at Count - 1 keeps the last row last. With three rows the new one lands at
            // index 2, which BuildLayout finds again as Count - 2.
            DataGrid.RowDefinitions.Insert(DataGrid.RowDefinitions.Count - 1, new RowDefinition { Height = new GridLength(SwapInfoHeight) });
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            DataGrid.Children.Add(SwapInfo, 0, DataGrid.ColumnDefinitions.Count, DataGrid.RowDefinitions.Count - 2, DataGrid.RowDefinitions.Count - 1);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null binding context sets the swap view model to null instead of throwing.
            SwapInfo.ViewModel = ViewModel?.SwapInfo;
        }
    }
}

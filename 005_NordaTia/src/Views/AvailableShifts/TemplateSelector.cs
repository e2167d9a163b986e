/*
 * Picks the cell template for each shift item in a list. An item whose model Id is -1 gets the
 * empty cell, and an item without swap info gets the plain shift cell. A swap item gets the
 * location variant when ShouldDisplayLocationName is set, and the plain swap cell otherwise.
 */
using NordaTia.Views.Shared;
using Xamarin.Forms;
using NordaTia.ViewModels.AvailableShifts;
using Common.UI.Templates;

namespace NordaTia.Views.AvailableShifts
{
    /// <inheritdoc />
    /// <summary>
    ///     Template selector.
    /// </summary>
    public class TemplateSelector : BaseTemplateSelector<ShiftItemViewModel>
    {
        private DataTemplate EmptyTemplate { get; } = new DataTemplate(typeof(EmptyCell));
        private DataTemplate NoSwapTemplate { get; } = new DataTemplate(typeof(ShiftItemCell));
        private DataTemplate SwapTemplateWithLocation { get; } = new DataTemplate(typeof(ShiftSwapWithLocationItemCell));
        private DataTemplate SwapTemplate { get; } = new DataTemplate(typeof(ShiftSwapItemCell));

        protected override DataTemplate GetTemplate(ShiftItemViewModel item)
        {
            // Checked first, so an Id of -1 yields the empty cell even when swap info is present.
            if (item.Model.Id == -1)
            {
                return EmptyTemplate;
            }

            if (item.SwapInfo == null)
            {
                return NoSwapTemplate;
            }

            if (item.ShouldDisplayLocationName)
            {
                return SwapTemplateWithLocation;
            }

            return SwapTemplate;
        }
    }
}

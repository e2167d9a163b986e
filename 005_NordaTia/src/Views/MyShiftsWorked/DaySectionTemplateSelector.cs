/*
 * Chooses the cell template for each item of a day section from the runtime type of its view
 * model. It covers day headers, adjusted hours, locations, worked shifts and supplemental wages,
 * plus blank spacer cells in three heights. Any other type throws.
 */
using Common.UI.Templates;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;
using NordaTia.ViewModels.MyShiftsWorked;
using System;
using NordaTia.ViewModels.Shared;
using NordaTia.Views.Shared;
using Common.ViewModels;

namespace NordaTia.Views.MyShiftsWorked
{
    public class DaySectionTemplateSelector : BaseTemplateSelector<BaseViewModel>
    {
        /// <summary>
        /// Each template is created once per selector instance and then returned for every matching
        /// item, so the list reuses one DataTemplate per cell type.
        /// </summary>
        private DataTemplate DayTemplate { get; } = new DataTemplate(typeof(DayHeaderCell));
        private DataTemplate AdjustedHoursTemplate { get; } = new DataTemplate(typeof(AdjustedHoursCell));
        private DataTemplate LocationTemplate { get; } = new DataTemplate(typeof(LocationCell));
        private DataTemplate WorkedShiftTemplate { get; } = new DataTemplate(typeof(WorkedShiftCell));
        private DataTemplate SupplementalWageTemplate { get; } = new DataTemplate(typeof(SupplementalWageCell));

        /// <summary>
        /// Spacer templates differ only in height: 4, 16 and 24 device units for small, medium and
        /// large.
        /// </summary>
        private DataTemplate EmptySmallTemplate { get; } = new DataTemplate(() => new CustomEmptyCell { Height = 4.DeviceValue() });
        private DataTemplate EmptyMediumTemplate { get; } = new DataTemplate(() => new CustomEmptyCell { Height = 16.DeviceValue() });
        private DataTemplate EmptyLargeTemplate { get; } = new DataTemplate(() => new CustomEmptyCell { Height = 24.DeviceValue() });

        protected override DataTemplate GetTemplate(BaseViewModel item)
        {
            // Type patterns are checked from top to bottom and the first match wins, so a view
            // model that derived from two listed types would get the template of the earlier case.
            switch (item)
            {
                case DayCellViewModel _:
                    return DayTemplate;
                case AdjustedHoursCellViewModel _:
                    return AdjustedHoursTemplate;
                case LocationCellViewModel _:
                    return LocationTemplate;
                case WorkedShiftCellViewModel _:
                    return WorkedShiftTemplate;
                case SupplementalWageCellViewModel _:
                    return SupplementalWageTemplate;
                case EmptyCellViewModel empty:
                    switch (empty.Size)
                    {
                        case EmptyCellViewModel.CellSize.Small:
                            return EmptySmallTemplate;
                        case EmptyCellViewModel.CellSize.Medium:
                            return EmptyMediumTemplate;
                        case EmptyCellViewModel.CellSize.Large:
                        // Large and any CellSize value not listed above both get the 24-unit
                        // spacer.
                        default:
                            return EmptyLargeTemplate;
                    }
                default:
                    // An unlisted view model type lands here and the exception names it. A null
                    // item matches no type pattern either, so it also arrives here, and
                    // item.GetType() then throws a NullReferenceException instead.
                    throw new NotImplementedException("Cell not implemented for " + item.GetType().Name);
            }
        }
    }
}

/*
 * Chooses the cell template for each item of the calendar details list by the item's runtime view
 * model type, mapping seven view model types to seven cell types.
 */
using Common.UI.Templates;
using Common.ViewModels;
using NordaTia.ViewModels.MyTime;
using NordaTia.ViewModels.MyTime.Calendar;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.Calendar
{
    public class CalendarDetailsTemplateSelector : BaseTemplateSelector<BaseViewModel>
    {
        #region Properties, Indexers
        /// <summary>
        /// Each template is built once per selector and reused for every item of its kind.
        /// </summary>
        private DataTemplate SectionHeaderTemplate { get; } = new DataTemplate(typeof(SectionHeaderCell));
        private DataTemplate AvailabilityTemplate { get; } = new DataTemplate(typeof(CalendarAvailabilityCell));
        private DataTemplate TimeOffTemplate { get; } = new DataTemplate(typeof(CalendarTimeOffCell));
        private DataTemplate ShiftGroupHeaderTemplate { get; } = new DataTemplate(typeof(CalendarShiftsGroupHeaderCell));
        private DataTemplate ShiftTemplate { get; } = new DataTemplate(typeof(CalendarShiftCell));
        private DataTemplate TextTemplate { get; } = new DataTemplate(typeof(TextCell));
        private DataTemplate EmptyTemplate { get; } = new DataTemplate(typeof(EmptyCell));
        #endregion


        #region Methods

        #region Protected

        protected override DataTemplate GetTemplate(BaseViewModel item)
        {
            // Cases are tested from top to bottom and the first matching type wins; a null item
            // matches none of the type patterns.
            switch (item)
            {
                case MyTimeGroupHeaderViewModel _: return SectionHeaderTemplate;
                case CalendarAvailabilityItemViewModel _: return AvailabilityTemplate;
                case TimeOffItemViewModel _: return TimeOffTemplate;
                case ShiftsGroupHeaderViewModel _: return ShiftGroupHeaderTemplate;
                case ShiftItemViewModel _: return ShiftTemplate;
                case TextItemViewModel _: return TextTemplate;
                case EmptyItemViewModel _: return EmptyTemplate;
            }

            // Any item outside the listed types, including null, ends here instead of getting a
            // default template.
            throw new System.ArgumentOutOfRangeException(nameof(item));
        }

        #endregion

        #endregion
    }
}

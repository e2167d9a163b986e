/*
 * Chooses the cell template for each item in an availability list from the item's view model type,
 * so one list can mix day headers, availability rows and spacer rows.
 */
using Common.UI.Templates;
using Common.Infrastructure.Extensions;
using NordaTia.ViewModels.MyTime.Availability;
using NordaTia.ViewModels.Shared;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using NordaTia.Pages.Availability;
using System;
using Common.ViewModels;

namespace NordaTia.Views.MyTime.Availability
{
    public class AvailabilityTemplateSelector : BaseTemplateSelector<BaseViewModel>
    {
        private readonly bool _isEditMode;

        /// <summary>
        /// Templates are built once per selector instance and reused for every item of the matching
        /// type.
        /// </summary>
        private readonly DataTemplate DayHeaderTemplate = new DataTemplate(typeof(AvailabilityDayHeaderCell));
        private readonly DataTemplate EditModeDayHeaderTemplate = new DataTemplate(typeof(EditAvailabilityDayHeaderCell));
        private readonly DataTemplate AvailabilityTemplate = new DataTemplate(typeof(AvailabilityItemCell));
        private readonly DataTemplate EmptyTemplate = new DataTemplate(() => new CustomEmptyCell
        {
            Height = DeviceExtensions.DeviceValue(24)
        });

        /// <summary>
        /// With isEditMode true, day headers use EditAvailabilityDayHeaderCell instead of
        /// AvailabilityDayHeaderCell; the other templates ignore the flag.
        /// </summary>
        public AvailabilityTemplateSelector(bool isEditMode = false)
        {
            _isEditMode = isEditMode;
        }

        protected override DataTemplate GetTemplate(BaseViewModel item)
        {
            switch (item)
            {
                case AvailabilityDayHeaderItemViewModel _:
                    return _isEditMode ? EditModeDayHeaderTemplate : DayHeaderTemplate;
                case DefaultAvailabilityItemViewModel _:
                    return AvailabilityTemplate;
                case EmptyCellViewModel _:
                    return EmptyTemplate;
                default:
                    // Items of any other type, and a null item, reach this branch and throw, so
                    // the list may contain only the three handled types.
                    throw new NotSupportedException();
            }
        }
    }
}

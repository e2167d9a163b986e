/*
 * Picks a row template for each calendar detail item by its model type.
 */
using NordaTia.ViewModels.MyTime.Calendar;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.CalendarDetails
{
    public class CalendarDetailsTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The three templates are created once per selector and returned on every call, so items
        /// of the same type always share one DataTemplate instance.
        /// </summary>
        private DataTemplate AvailabilityTemplate { get; } = new DataTemplate(typeof(CalendarDetailAvailabilityCell));
        private DataTemplate EmptyTemplate { get; } = new DataTemplate(typeof(EmptyCell));
        private DataTemplate CalendarDetailTemplate { get; } = new DataTemplate(typeof(CalendarDetailCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is CalendarDetailsNotSelectableModel)
                return CalendarDetailTemplate;
            if (item is CalendarDetailsSelectableModel)
                return AvailabilityTemplate;
            // Any other item gets the EmptyCell template, including a null item, since both type
            // checks fail on null.
            return EmptyTemplate;
        }
    }
}

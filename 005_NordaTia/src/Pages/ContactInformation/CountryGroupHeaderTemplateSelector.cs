/*
 * Chooses a group header for each country group. A group with a non-blank Title gets a
 * CountryGroupHeaderCell, and a blank one gets a one-unit empty cell.
 */
using NordaTia.ViewModels.ContactInformation;
using NordaTia.Views.ContactInformation;
using Xamarin.Forms;

namespace NordaTia.Pages.ContactInformation
{
    public class CountryGroupHeaderTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is CountryGroupViewModel country)
            {
                // For example, a group titled with only spaces counts as blank and gets
                // ZeroTemplate.
                return !string.IsNullOrWhiteSpace(country.Title) ? HeaderTemplate : ZeroTemplate;
            }

            // Any item that is not a CountryGroupViewModel gets null.
            return default;
        }

        /// <summary>
        /// Both templates are created once per selector instance and reused for every group.
        /// </summary>
        private readonly DataTemplate HeaderTemplate = new DataTemplate(typeof(CountryGroupHeaderCell));
        private readonly DataTemplate ZeroTemplate = new DataTemplate(() => new ViewCell
        {
            Height = 1,
            View = new BoxView
            {
                HeightRequest = 0
            }
        });
    }
}

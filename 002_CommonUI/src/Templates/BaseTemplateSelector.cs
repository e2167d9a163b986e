/*
 * Casts each item to TItem and hands it to the subclass's GetTemplate, keeping template selection
 * typed.
 */
using Xamarin.Forms;

namespace Common.UI.Templates
{
    public abstract class BaseTemplateSelector<TItem> : DataTemplateSelector
    {
        protected abstract DataTemplate GetTemplate(TItem item);

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return GetTemplate((TItem)item);
        }
    }
}

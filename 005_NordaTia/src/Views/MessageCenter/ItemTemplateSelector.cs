/*
 * Chooses a list cell for each item. Inbox view models get InboxMessageItemCell, sent ones get
 * SentMessageItemCell, and anything else, including null, gets an EmptyCell. The three templates
 * are created once per selector instance and reused.
 */
namespace NordaTia.Views.MessageCenter
{
	using NordaTia.ViewModels.MessageCenter;
	using NordaTia.Views.Shared;
	using Xamarin.Forms;

    public class ItemTemplateSelector : DataTemplateSelector
    {
		private DataTemplate EmptyTemplate { get; } = new DataTemplate(typeof(EmptyCell));

		private DataTemplate InboxTemplate { get; } =
            new DataTemplate(typeof(InboxMessageItemCell));

		private DataTemplate SentTemplate { get; } =
            new DataTemplate(typeof(SentMessageItemCell));

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			if (item is InboxMessageItemViewModel)
			{
				return InboxTemplate;
			}

			if (item is SentMessageItemViewModel)
			{
				return SentTemplate;
			}

			return EmptyTemplate;
		}
    }
}

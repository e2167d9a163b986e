/*
 * Recipient picker. It loads all recipients from MessageCenterService on the first load and
 * pre-checks them, either from SelectedItems ids or from the recipients already stored in the
 * service. Saving writes the checked recipients back to the service, where the compose page reads
 * them. Any checked item marks the page as changed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common.Analytics;
using Common.Infrastructure;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Message;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

namespace NordaTia.ViewModels.NewMessage;

[AnalyticsPage("SendTo")]
public class SendToViewModel : MultiSelectViewModel
{
	private ICommand _recipientsCheckChangeCommand;

	public ICommand RecipientsCheckChangeCommand => _recipientsCheckChangeCommand ?? new Command(() =>
	{
		// HasChanges is true whenever at least one item is checked, not only when the selection
		// differs from the start.
		HasChanges = Items.Where(x => (x as RecipientItemViewModel).IsChecked).Count() > 0;
	});

	private MessageCenterService MessageCenterService { get; } = IoC.Container.Resolve<MessageCenterService>();

	public SendToViewModel()
	{
		PageTitle = Labels.SendTo;
	}

	public override Task Save(object arg)
	{
		// The service is updated before navigating back, so the previous page reads the new list
		// when it populates.
		MessageCenterService.SaveRecipients(Items.Where(x => (x as RecipientItemViewModel).IsChecked).Select(x => (x as RecipientItemViewModel).Model as RecipientModel));
		Back();
		return base.Save(arg);
	}

	protected override async Task PopulateDataAsync()
	{
		if (IsFirstLoad)
		{
			var recipients = await MessageCenterService.GetAllRecipientsAsync().ConfigureAwait(false);
			if (recipients.Success)
			{
				var modelList = recipients.Data.Select(recipient => new RecipientItemViewModel
				{
					Model = recipient,
					CheckChangeCommand = RecipientsCheckChangeCommand
				}).ToList();

				// Stored service recipients are used only when there are no SelectedItems ids.
				// Otherwise the ids win and are cleared after this one use.
				if (SelectedItems == null)
				{
					var selectedRecipient = MessageCenterService.GetRecipients();
					modelList.ForEach(x => x.IsChecked = selectedRecipient.Any(s => s.Id == x.Id));
				}
				else
				{
					modelList.ForEach(x => x.IsChecked = SelectedItems.Contains(x.Id));
					SelectedItems = null;
				}

				Items = new List<CheckableItemViewModel>(modelList);
			}
		}
	}
}

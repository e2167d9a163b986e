/*
 * Exposes a recipient model's name and id to the shared checkable list item.
 */
using NordaTia.Models.Message;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.NewMessage;

public class RecipientItemViewModel : CheckableItemViewModel
{

	public override string Text => (Model as RecipientModel)?.Name;

	public override long Id => (Model as RecipientModel).Id;
}

/*
 * Dialog view model with a close command that raises a change notification when replaced, and an
 * overridable PopulateData hook that does nothing here.
 */
using Common.Infrastructure;
using Common.ViewModels;

namespace Common.UI.ViewModels
{
	public class DialogViewModel : BaseViewModel
	{
		private ThreadSafeCommand _closeDialogCommand;
		public ThreadSafeCommand CloseDialogCommand
		{
			get => _closeDialogCommand;
			set
			{
				_closeDialogCommand = value;
				OnPropertyChanged(nameof(CloseDialogCommand));
			}
		}

		public virtual void PopulateData() { }
	}
}

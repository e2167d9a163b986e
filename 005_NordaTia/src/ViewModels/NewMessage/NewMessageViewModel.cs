/*
 * Backs the compose-message page: subject, body, importance flag and recipients. The recipients
 * are kept in MessageCenterService, not here, so the picker page can write them and
 * PopulateDataAsync reads them back. Send is enabled when there is a subject or a body and at
 * least one recipient name. Sending posts the message through the service and shows the result.
 * The page is left on success or on a server-internal error. Leaving by send or by a confirmed
 * Back clears the recipients stored in the service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Message;
using NordaTia.Pages;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MessageCenter;

namespace NordaTia.ViewModels.NewMessage;

[AnalyticsPage("NewMessage")]
public class NewMessageViewModel : BaseNavigationPageViewModel
{
	private ICommand _sendCommand;
	private ICommand _selectRecipientsCommand;
	private bool _isHighImportance;
	private string _subject;
	private string _message;

	private IEnumerable<RecipientModel> _recipients;

	public bool IsHighImportance
	{
		get => _isHighImportance;
		set => SetProperty(ref _isHighImportance, value);
	}

	public string Subject
	{
		get => _subject;
		set 
		{
			// The Send button's state is re-raised only when the value actually changed.
			if (SetProperty(ref _subject, value))
				OnPropertyChanged(nameof(IsSendButtonEnabled));
		}
	}

	public string Message
	{get => _message;
		set 
		{
			if (SetProperty(ref _message, value))
				OnPropertyChanged(nameof(IsSendButtonEnabled));
		}
	}

	private MessageCenterService MessageCenterService { get; } = IoC.Container.Resolve<MessageCenterService>();

	public string Recipients => _recipients == null ? string.Empty : string.Join(", ", _recipients.Select(x => x.Name));

	/// <summary>
	/// Recipients are checked through the joined name string, so any recipient list that yields a
	/// non-empty string counts.
	/// </summary>
	public bool IsSendButtonEnabled => (!string.IsNullOrEmpty(Subject) || !string.IsNullOrEmpty(Message)) && !string.IsNullOrEmpty(Recipients);

	public ICommand SendCommand => _sendCommand ?? (_sendCommand = new ThreadSafeCommand(async () =>
	{
		// IsLoading is reset only when the page stays open after a failure. When the page is left,
		// it stays set.
		IsLoading = true;
		var model = new CreateMessageModel
		{
			Recipients = this._recipients,
			Subject = Subject ?? string.Empty,
			MessageText = Message ?? string.Empty,
			HighImportance = IsHighImportance
		};
		var result = await MessageCenterService.CreateMessageAsync(model).ConfigureAwait(false);
		await BaseApp.ShowError(result).ConfigureAwait(false);
		// A server-internal error also closes the page and clears recipients. Other failures keep
		// the draft so it can be retried.
		if (result.Success || result.Error.IsServerInternal)
		{
			if (result.Success)
			{
				// Log event
				AnalyticsService.TrackEvent(new SendEvent("New" + (IsHighImportance ? "HighImportance" : string.Empty) + "Message"));
				MessageCenterViewModel.ToastMessage = Labels.SendSuccess;
			}
			MessageCenterService.ClearRecipients();
			base.Back();
		}
		else
			IsLoading = false;
	}, 300));

	public ICommand SelectRecipientsCommand => _selectRecipientsCommand ?? (_selectRecipientsCommand = new ThreadSafeCommand(async () =>
		{
			await Nav.Instance.Push(() => new MultiSelectPage<SendToViewModel>()).ConfigureAwait(false);
		}, 300));

	public NewMessageViewModel()
	{
		PageTitle = Labels.NewMessage;
		IsCancelOnBackButton = true;
	}

	protected override Task PopulateDataAsync()
	{
		// Runs when data is populated, for example after coming back from the picker. The property
		// notifications refresh the recipient label and the Send button.
		_recipients = MessageCenterService.GetRecipients();

		OnPropertyChanged(nameof(Recipients));
		OnPropertyChanged(nameof(IsSendButtonEnabled));

		return Task.CompletedTask;
	}

	/// <summary>
	/// The confirmation appears only when something has been entered. With an empty form, result
	/// stays true and the page closes at once.
	/// </summary>
	public override async void Back()
	{
		bool result = true;
		if (!string.IsNullOrEmpty(Recipients) || !string.IsNullOrEmpty(Subject) || !string.IsNullOrEmpty(Message))
			await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => result = await BaseApp.NavPage.DisplayAlert(Labels.CancelMessageTitle, Labels.CancelMessageText, CommonLabels.Yes, CommonLabels.No).ConfigureAwait(false)).ConfigureAwait(false);

		if (result)
		{
			MessageCenterService.ClearRecipients();
			base.Back();
		}
	}
}

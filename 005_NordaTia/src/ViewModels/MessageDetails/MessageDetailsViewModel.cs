/*
 * Backs the screen for one message thread. Setting MessageThreadId and IsFromInbox also configures
 * a MessageDetailsDownloader. Its results, handled in OnDataDownloaded between StartSync and
 * StopSync, are sorted oldest first and fill the shared HeaderViewModel; a one-message thread also
 * has its recipients fetched with their read state. The reply being typed is kept as a per-thread
 * draft through MessageCenterService: it is restored when the thread id is set and saved or
 * deleted on Back. Archiving leaves a toast text for the message center and goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Extensions;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.ViewModels;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Sync;
using NordaTia.Models.Message;
using NordaTia.ViewModels.MessageCenter;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.ViewModels.MessageDetails
{
    [AnalyticsPage("MessageDetails")]
    public class MessageDetailsViewModel : BaseNavigationPageViewModel
    {
        private MessageDetailsDownloader _messageDetailsDownloader = new MessageDetailsDownloader();

        private IEnumerable<MessageDetailsModel> _messages;
        private string _replyMessage;
        /// <summary>
        /// Taken from each thread result; SendCommand replies to this id rather than to
        /// MessageThreadId.
        /// </summary>
        private long _inboxMessageIdForReply;
        private long _messageThreadId;
        private bool _isReplyMessageEnabled;
        private bool _isFromInbox;
        /// <summary>
        /// Set by PopulateData and cleared after each handled result, so errors show only for loads
        /// started there.
        /// </summary>
        private bool _isManualPopulate;

        private MessageCenterService MessageCenterService { get; } = IoC.Container.Resolve<MessageCenterService>();

        public long MessageThreadId
        {
            get { return _messageThreadId; }
            // A saved draft replaces the reply text; without one, the current text stays.
            // HeaderViewModel must already be set, since a text change writes to it.
            set
            {
                _messageThreadId = value;
                ReplyMessage = MessageCenterService.GetDraftMessage(value) ?? _replyMessage;
                _messageDetailsDownloader.MessageThreadId = value;
            }
        }

        public bool IsFromInbox
        {
            get { return _isFromInbox; }
            // Decides whether the thread is loaded and archived as inbox or sent, and whether its
            // messages get marked read.
            set
            {
                _isFromInbox = value;
                _messageDetailsDownloader.IsFromInbox = value;
            }
        }

        public bool IsReplyMessageEnabled
        {
            get { return _isReplyMessageEnabled; }
            set { SetProperty(ref _isReplyMessageEnabled, value); }
        }

        public HeaderViewModel HeaderViewModel { get; set; }

        public IEnumerable<MessageDetailsModel> Messages
        {
            get { return _messages; }
            set { SetProperty(ref _messages, value); }
        }

        public string ReplyMessage
        {
            get { return _replyMessage; }
            set
            {
                // Header recipients show only while no reply is typed and the thread has exactly
                // one message; typing the first character in a one-message thread hides them, and
                // a null Messages never shows them.
                if (SetProperty(ref _replyMessage, value))
                {
                    HeaderViewModel.IsRecipientsVisible = string.IsNullOrEmpty(value) && Messages?.Count() == 1;
                    OnPropertyChanged(nameof(IsSendButtonVisible));
                }
            }
        }

        public bool IsSendButtonVisible => !string.IsNullOrEmpty(ReplyMessage);

        public ICommand RefreshCommand
        {
            get
            {
                // A new command is built on each get. IsRefreshing is reset by a main-thread call
                // queued right after PopulateData returns.
                return new ThreadSafeCommand(() =>
                {
                    IsRefreshing = true;
                    PopulateData();
                    Device.BeginInvokeOnMainThread(() => { IsRefreshing = false; });
                });
            }
        }

        public ICommand ArchiveMessageCommand
        {
            get
            {
                // Archives the whole thread by MessageThreadId. On success the toast text for
                // MessageCenterViewModel is set, then Back runs, which also saves or deletes the
                // draft.
                return new ThreadSafeCommand(async () =>
                {
                    IsLoading = true;
                    var serviceResult = await MessageCenterService.ArchiveMessageAsync(MessageThreadId, IsFromInbox).ConfigureAwait(false);
                    if (serviceResult.Success)
                    {
                        AnalyticsService.TrackEvent(new ArchiveEvent(MessageThreadId, true));
                        MessageCenterViewModel.ToastMessage = Resources.Multilingual.Labels.SentToArchiveMessage;
                        Back();
                    }
                    else
                    {
                        IsLoading = false;
                        await BaseApp.ShowError(serviceResult).ConfigureAwait(false);
                    }
                });
            }
        }

        public ICommand SendCommand
        {
            get
            {
                // On success the text is cleared before PopulateData, so a one-message thread
                // shows its recipients again and Back will delete the draft.
                return new ThreadSafeCommand(async () =>
                {
                    IsLoading = true;

                    var serviceResult = await MessageCenterService.ReplyToMessageAsync(_inboxMessageIdForReply, ReplyMessage).ConfigureAwait(false);
                    if (serviceResult.Success)
                    {
                        AnalyticsService.TrackEvent(new SendEvent("Reply", _inboxMessageIdForReply));
                        ReplyMessage = string.Empty;
                        PopulateData();
                    }
                    else
                    {
                        IsLoading = false;
                        await BaseApp.ShowError(serviceResult).ConfigureAwait(false);
                    }
                });
            }
        }

        public MessageDetailsViewModel()
        {
            PageTitle = Resources.Multilingual.Labels.MessageDetails;
        }

        public override void PopulateData()
        {
            _isManualPopulate = true;
            base.PopulateData();
        }

        public override void Back()
        {
            // Empty reply text deletes the thread's draft and any other text saves it, before
            // leaving the page.
            if (string.IsNullOrEmpty(ReplyMessage))
            {
                MessageCenterService.DeleteDraftMessage(MessageThreadId);
            }
            else
            {
                MessageCenterService.SaveDraftMessage(MessageThreadId, ReplyMessage);
            }
            base.Back();
        }

        public void StartSync()
        {
            // Each StartSync adds the handler again, so it needs a matching StopSync.
            _messageDetailsDownloader.OnDataDownloaded += OnDataDownloaded;
            _messageDetailsDownloader.Start();
        }

        public void StopSync()
        {
            _messageDetailsDownloader.OnDataDownloaded -= OnDataDownloaded;
            _messageDetailsDownloader.Stop();
        }

        protected override async Task PopulateDataAsync()
        {
            await _messageDetailsDownloader.RunDataDownload().ConfigureAwait(false);
        }

        private async Task OnDataDownloaded(object sender, DataDownloadEventArgs args)
        {
            var receivedDeata = args.Data;
            if (receivedDeata is ServiceResult<MessageThreadModel> result)
            {
                if (result.Success)
                {
                    // Oldest first. In a sent thread every message is set to unread.
                    var messages = result.Data.Messages.OrderBy(x => x.SendDateTime).ToList();
                    if (!IsFromInbox)
                    {
                        messages.ForEach(x => { x.IsRead = false; });
                    }

                    _inboxMessageIdForReply = result.Data.InboxMessageIdForReply;

                    // Only a one-message thread fetches recipients: the full list with read state
                    // from the service, and the message's own recipients from the result. For an
                    // inbox thread every recipient in the full list is marked read first. Each
                    // account-type recipient then copies IsRead from the full-list entry with the
                    // same Id, or false when there is none.
                    if (messages.Count == 1)
                    {
                        var messageRecipientsResult = await MessageCenterService.GetMessageRecipientsAsync(MessageThreadId, IsFromInbox).ConfigureAwait(false);
                        if (messageRecipientsResult.Success)
                        {
                            IEnumerable<RecipientModel> allRecipients = messageRecipientsResult.Data;
                            IEnumerable<RecipientModel> recipients = result.Data.FirstMessageRecipients;

                            if (IsFromInbox)
                            {
                                allRecipients.ForEach(recipient => recipient.IsRead = true);
                            }

                            recipients.ForEach(recipient =>
                            {
                                if (recipient.Type == Models.Enums.RecipientType.Account)
                                {
                                    recipient.IsRead = allRecipients.FirstOrDefault(x => x.Id == recipient.Id)?.IsRead ?? false;
                                }
                            });

                            HeaderViewModel.AllRecipients = allRecipients;
                            HeaderViewModel.Recipients = recipients;
                        }
                        else if (_isManualPopulate)
                        {
                            await BaseApp.ShowError(messageRecipientsResult).ConfigureAwait(false);
                        }
                    }

                    // Header fields are filled even when the recipient call failed; the location
                    // shows only when the user has an alternative location.
                    HeaderViewModel.Subject = result.Data.MessageSubject;
                    HeaderViewModel.BusinessDate = result.Data.FirstMessageBusinessDate;
                    HeaderViewModel.IsHighImportance = result.Data.FirstMessageHighImportance;
                    HeaderViewModel.Location = result.Data.UserHasAlternativeLocation ? result.Data.LocationName : null;
                    HeaderViewModel.IsRecipientsVisible = result.Data.Messages.Count() == 1;
                    IsReplyMessageEnabled = result.Data.ReplyMessageEnabled;

                    Messages = messages;

                    if (IsFromInbox)
                    {
                        // An inbox thread with any unread message is marked read; the returned
                        // task is not awaited, so the handler does not wait for it.
                        if (Messages.Any(x => x.IsRead == false))
                        {
                            MessageCenterService.MarkMessageThreadAsReadAsync(MessageThreadId);
                        }
                    }
                }
                else if (_isManualPopulate)
                {
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                }
            }

            // Reset for every outcome, so later sync results stay silent until the next
            // PopulateData.
            _isManualPopulate = false;
        }
    }
}

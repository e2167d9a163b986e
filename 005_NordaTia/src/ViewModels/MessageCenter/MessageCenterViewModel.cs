/*
 * Drives the message center screen, which shows either the inbox or the sent list in one Items
 * collection. A MessagesDownloader fetches the selected tab's messages, both on demand through
 * PopulateDataAsync and, between StartSync and StopSync, through its OnDataDownloaded event. Each
 * result is merged into Items with a tail-matching diff, so unchanged rows at the end keep their
 * place. The new-message and archive commands call MessageCenterService, and a successful archive
 * leaves a static toast text that the next load shows. Failed or disallowed sent results switch
 * the screen back to the inbox.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Models;
using static Common.Resources.AppResources;
using Common.Services;
using Common.UI.CustomControls;
using Common.ViewModels;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Sync;
using NordaTia.Models.Message;
using NordaTia.Pages.NewMessage;
using NordaTia.ViewModels.Master;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MessageCenter
{
    [AnalyticsPage("MessageCenter")]
    public class MessageCenterViewModel : BaseDetailPageViewModel
    {
        /// <summary>
        /// IsInboxSelected and SetInboxSelected keep the downloader's IsInboxSelected in step with
        /// _isInboxSelected.
        /// </summary>
        private MessagesDownloader _messagesDownloader = new MessagesDownloader();

        private long _unreadMessageCount;

        private bool _isSentEnabled;
        /// <summary>
        /// Set by PopulateData and cleared by UpdateItems, so load errors are shown only for loads
        /// started through PopulateData, not for results that arrive through sync alone.
        /// </summary>
        private bool _isManualPopulate;
        private bool _isInboxSelected;

        /// <summary>
        /// These hold each tab's message count from its previous result; a larger count scrolls the
        /// list to its first row.
        /// </summary>
        private long _previousInboxCount;
        private long _previousSentCount;

        private ScrolledIndexPathModel _scrolledIndexPath;

        private ICommand _newMessageCommand;
        private ICommand _archiveMessageCommand;
        private bool _isNoMessagesVisible;

        /// <summary>
        /// Static so that MessageDetailsViewModel can leave a text here, which this view model
        /// shows as a toast on its next load and then clears.
        /// </summary>
        public static string ToastMessage { get; set; }

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
        public ScrolledIndexPathModel ScrolledIndexPath
        {
            get { return _scrolledIndexPath; }
            set { SetProperty(ref _scrolledIndexPath, value); }
        }

        public long UnreadMessageCount
        {
            get { return _unreadMessageCount; }
            set { SetProperty(ref _unreadMessageCount, value); }
        }

        public bool IsNoMessagesVisible
        {
            get { return _isNoMessagesVisible; }
            set { SetProperty(ref _isNoMessagesVisible, value); }
        }

        public bool IsSentEnabled
        {
            get { return _isSentEnabled; }
            set { SetProperty(ref _isSentEnabled, value); }
        }

        public bool IsInboxSelected
        {
            get { return _isInboxSelected; }
            // Only an actual change clears the list and reloads; rows of the old tab's type left
            // in Items would be read as the wrong type by UpdateItems's matching loop.
            set
            {
                if (SetProperty(ref _isInboxSelected, value))
                {
                    _messagesDownloader.IsInboxSelected = value;
                    Items.Clear();
                    IsNoMessagesVisible = false;
                    PopulateData();
                }
            }
        }

        public ICommand NewMessageCommand
        {
            get
            {
                // Built once and cached. If sending is allowed it logs and opens the new-message
                // page. If sending is not allowed it alerts on the main thread and reloads, which
                // also refreshes IsSentEnabled, instead of resetting IsLoading here. A failed
                // check shows the error.
                return _newMessageCommand ?? (_newMessageCommand = new ThreadSafeCommand(async () =>
                {
                    IsLoading = true;
                    var serviceResult = await MessageCenterService.GetSendAllowedAsync().ConfigureAwait(false);
                    if (serviceResult.Success)
                    {
                        if (serviceResult.Data)
                        {
                            AnalyticsService.TrackEvent(new ButtonPressedEvent("CreateMessage"));
                            await Nav.Instance.Push(() => new NewMessagePage()).ConfigureAwait(false);
                        }
                        else
                        {
                            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                                await BaseApp.NavPage.DisplayAlert(Resources.Multilingual.Labels.Alert, Resources.Multilingual.Labels.SendDisabled, Common.Resources.Multilingual.CommonLabels.Ok).ConfigureAwait(false)).ConfigureAwait(false);
                            PopulateData();
                            return;
                        }
                    }
                    else
                    {
                        await BaseApp.ShowError(serviceResult).ConfigureAwait(false);
                    }
                    IsLoading = false;
                }));
            }
        }

        private ICommand ArchiveMessageCommand
        {
            get
            {
                // The argument is the message model set as the row's CommandParameter. On success
                // the toast text is set before PopulateData so that the reload shows it. On
                // failure loading ends and the error is shown.
                return _archiveMessageCommand ?? (_archiveMessageCommand = new ThreadSafeCommand(async arg =>
                {
                    var message = arg as BaseMessageModel;

                    SwipeableCell.HideOpenedSlideMenu();

                    IsLoading = true;
                    // The second argument tells the service whether this is an inbox message.
                    var serviceResult = await MessageCenterService.ArchiveMessageAsync(message.Id, message is InboxMessageModel).ConfigureAwait(false);
                    if (serviceResult.Success)
                    {
                        AnalyticsService.TrackEvent(new ArchiveEvent(message.Id, false));
                        ToastMessage = Resources.Multilingual.Labels.SentToArchiveMessage;                        
                        PopulateData();
                    }
                    else
                    {
                        IsLoading = false;
                        await BaseApp.ShowError(serviceResult).ConfigureAwait(false);
                    }
                }));
            }
        }

        private MessageCenterService MessageCenterService { get; } = IoC.Container.Resolve<MessageCenterService>();

        public MessageCenterViewModel()
        {
            // Goes through SetInboxSelected rather than the property, so construction does not
            // clear and reload the list.
            SetInboxSelected(true);
        }

        /// <summary>
        /// Switches the tab and notifies bindings and the downloader without the property setter's
        /// clear-and-reload.
        /// </summary>
        public void SetInboxSelected(bool isInboxSelected)
        {
            _isInboxSelected = isInboxSelected;
            _messagesDownloader.IsInboxSelected = isInboxSelected;
            OnPropertyChanged(nameof(IsInboxSelected));
        }

        public void StartSync()
        {
            // Each StartSync adds the handler again, so calls need a matching StopSync to avoid
            // handling every result twice.
            _messagesDownloader.OnDataDownloaded += OnDataDownloaded;
            _messagesDownloader.Start();
        }

        public void StopSync()
        {
            _messagesDownloader.OnDataDownloaded -= OnDataDownloaded;
            _messagesDownloader.Stop();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Re-read from the user's settings on each appearance; a later result can still turn
            // it off.
            IsSentEnabled = AppSettings.Instance.UserControls.EmployeeMsgMgrsEnabled;
        }

        public override void PopulateData()
        {
            // Marks this load as one started through PopulateData, so a failing result shows an
            // error.
            _isManualPopulate = true;
            base.PopulateData();
        }

        protected override async Task PopulateDataAsync()
        {
            PageTitle = Resources.Multilingual.Labels.MessageCenter;

            await base.PopulateDataAsync().ConfigureAwait(false);

            SwipeableCell.HideOpenedSlideMenu();

            // A pending toast is shown with a duration argument of 3000 and cleared, so it appears
            // once.
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                ToastView.ShowToast(ToastMessage, Resources.AppResources.Styles.ToastViewStyle, 3000);
                ToastMessage = null;
            }

            await _messagesDownloader.RunDataDownload().ConfigureAwait(false);
        }

        private async Task OnDataDownloaded(object sender, DataDownloadEventArgs args)
        {
            // The result's type tells which tab it is for. A list that comes for the other tab
            // (the tab changed just as it arrived) is dropped: the tab change's reload brings the
            // right one.
            if (args.Data is ServiceResult<MessagesModel<InboxMessageModel>> result)
            {
                if (!IsInboxSelected)
                {
                    return;
                }
                await UpdateItems<InboxMessageItemViewModel, InboxMessageModel>(result).ConfigureAwait(false);

                if (result.Success)
                {
                    // Example: an inbox that goes from 5 to 6 messages scrolls to the first row; 6
                    // then 6 does not.
                    var inboxMessageCount = result.Data.Messages.Count();
                    if (_previousInboxCount < inboxMessageCount)
                    {
                        UpdateScrollPosition();
                    }
                    _previousInboxCount = inboxMessageCount;

                    // Counted over the whole result rather than over Items.
                    UnreadMessageCount = result.Data.Messages.Count(message => message.IsRead == false);
                }
                else
                {
                    // A failed inbox result turns the sent tab off.
                    IsSentEnabled = false;
                }
            }
            else
            {
                // Any result that is not an inbox list is cast to a sent list, so the downloader
                // may only deliver these two result types.
                var sentResult = (ServiceResult<MessagesModel<SentMessageModel>>)args.Data;
                if (IsInboxSelected)
                {
                    return;
                }

                // A missing or failed sent result, or one that does not allow sending, hides the
                // sent tab and switches back to the inbox.
                if (sentResult != null && sentResult.Success && sentResult.Data.SendMessageAllowed)
                {
                    await UpdateItems<SentMessageItemViewModel, SentMessageModel>(sentResult).ConfigureAwait(false);

                    var sentMessageCount = sentResult.Data.Messages.Count();
                    if (_previousSentCount < sentMessageCount)
                    {
                        UpdateScrollPosition();
                    }
                    _previousSentCount = sentMessageCount;
                }
                else
                {
                    // Not awaited, so the tab switch, whose setter clears Items and reloads, runs
                    // outside this handler rather than nested in it.
                    Task.Run(() =>
                    {
                        IsSentEnabled = false;
                        IsInboxSelected = true;
                    });
                }
            }
        }

        private void UpdateScrollPosition()
        {
            ScrolledIndexPath = new ScrolledIndexPathModel(0, 0, ScrollToPosition.Center, true);
        }

        private async Task UpdateItems<TItemViewModel, TItemModel>(ServiceResult<MessagesModel<TItemModel>> result)
            where TItemViewModel : BaseMessageItemViewModel<TItemModel>, new()
            where TItemModel : BaseMessageModel
        {
            if (result.Success)
            {
                // Newest first, and every model is wrapped in a new row view model that carries
                // the archive command.
                var messages = result.Data.Messages.OrderByDescending(item => item.SendDateTime).Select(item => CreateItemViewModel<TItemViewModel, TItemModel>(item)).ToList();

                int i = Items.Count - 1;
                int j = messages.Count - 1;

                // Walks back from the ends of both lists while the message ids match and, for
                // inbox rows, the read states match too. For sent rows both IsRead sides are null
                // and so compare equal. The walk stops at index 1, so index 0 is never compared.
                for (; j > 0 && i > 0
                       && (Items[i] as TItemViewModel).Model.Id == messages[j].Model.Id
                       && (Items[i] as InboxMessageItemViewModel)?.Model.IsRead == (messages[j] as InboxMessageItemViewModel)?.Model.IsRead;
                    j--, i--)
                {
                    ;
                }

                // When the old list has more unmatched leading rows, the first i - j of them are
                // removed. Example: Items [A,B,C,D] and new [C,D] leave i=2, j=0 after the walk,
                // so A and B are removed, and C, D remain.
                if (j < i)
                {
                    for (int k = i - j - 1; k >= 0; k--)
                    {
                        Items.RemoveAt(k);
                    }
                }

                // After the increments, the first min(i, j) rows are overwritten with new ones.
                // When j exceeds i, the extra new rows are inserted ahead of the matched tail, or
                // appended if Items runs out. Example: Items [B,C], new [A,B,C] walk to i=0, j=1,
                // then become 1 and 2. Row 0 becomes A and B is inserted at 1, giving [A,B,C].
                j++;
                i++;
                for (int k = 0; k < Math.Min(i, j); k++)
                {
                    Items[k] = messages[k];
                }
                for (int k = i; k < j; k++)
                {
                    if (k < Items.Count)
                    {
                        Items.Insert(k, messages[k]);
                    }
                    else
                    {
                        Items.Add(messages[k]);
                    }
                }

                // The |= forces the inbox tab when sending is not allowed; the setter clears and
                // reloads only if the sent tab was showing.
                IsNoMessagesVisible = Items.Count == 0;
                IsSentEnabled = result.Data.SendMessageAllowed;
                IsInboxSelected |= !IsSentEnabled;
            }
            else if (_isManualPopulate)
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }

            // Reset for either outcome, so later sync results stay silent until the next
            // PopulateData.
            _isManualPopulate = false;
        }

        private TItemViewModel CreateItemViewModel<TItemViewModel, TItemModel>(TItemModel item)
            where TItemViewModel : BaseMessageItemViewModel<TItemModel>, new()
            where TItemModel : BaseMessageModel
        {
            // Model is assigned before ArchiveMessageCommand here, which the row's setter relies
            // on.
            return new TItemViewModel()
            {
                Model = item,
                ArchiveMessageCommand = ArchiveMessageCommand
            };
        }
    }
}

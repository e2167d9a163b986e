/*
 * Connects the message-center screens to the messaging API and to two local stores. Server calls
 * for inbox, sent items, recipients, threads, replies, archiving and read marks are awaited and
 * converted with ToServiceResult, so callers get success and errors in one shape; a new message is
 * mapped to its API model with AutoMapper first. Recipients are cached locally through
 * RecipientDBService, mapped between RecipientModel and RecipientDBModel. Unsent text is kept per
 * message thread in DraftMessageDBService. The class holds no state of its own beyond its injected
 * services.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.DataServices;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Message;
using NordaTia.Api.Services;
using NordaTia.DB.Concrete;
using NordaTia.Models.Message;

namespace NordaTia.Infrastructure.DataServices
{
    public class MessageCenterService
    {
        private MessageCenterApiService ApiService { get; }
        private RecipientDBService RecipientDBService { get; }
        private DraftMessageDBService DraftMessageDBService { get; }

        public MessageCenterService(MessageCenterApiService apiService,
                                    RecipientDBService recipientDBService,
                                    DraftMessageDBService draftMessageDBService)
        {
            ApiService = apiService;
            RecipientDBService = recipientDBService;
            DraftMessageDBService = draftMessageDBService;
        }

        public async Task<ServiceResult<MessagesModel<InboxMessageModel>>> GetInboxMessagesAsync()
        {
            var result = await ApiService.GetInboxMessagesAsync().ConfigureAwait(false);

            return result.ToServiceResult<MessagesModel<InboxMessageModel>>();
        }

        public async Task<ServiceResult<MessagesModel<SentMessageModel>>> GetSentMessagesAsync()
        {
            var result = await ApiService.GetSentMessagesAsync().ConfigureAwait(false);

            return result.ToServiceResult<MessagesModel<SentMessageModel>>();
        }

        /// <summary>
        /// The server's yes or no on sending is in Data; Success only tells whether the call itself
        /// worked.
        /// </summary>
        public async Task<ServiceResult<bool>> GetSendAllowedAsync()
        {
            var result = await ApiService.GetSendAllowedAsync().ConfigureAwait(false);

            return result.ToServiceResult<bool>();
        }

        /// <summary>
        /// Fetches recipients from the server without touching the local cache; callers store them
        /// with SaveRecipients when needed.
        /// </summary>
        public async Task<ServiceResult<IEnumerable<RecipientModel>>> GetAllRecipientsAsync()
        {
            var result = await ApiService.GetRecipientsAsync().ConfigureAwait(false);

            return result.ToServiceResult<IEnumerable<RecipientModel>>();
        }

        /// <summary>
        /// Reads the locally cached recipients and never calls the server.
        /// </summary>
        public IEnumerable<RecipientModel> GetRecipients()
        {
            var recipients = RecipientDBService.GetRecipients();

            return Mapper.Map<IEnumerable<RecipientModel>>(recipients);
        }

        /// <summary>
        /// Each RecipientModel is mapped to a RecipientDBModel before being stored.
        /// </summary>
        public void SaveRecipients(IEnumerable<RecipientModel> recipients)
        {
            RecipientDBService.SaveRecipients(Mapper.Map<IEnumerable<NordaTia.DB.Models.RecipientDBModel>>(recipients));
        }

        public void ClearRecipients()
        {
            RecipientDBService.ClearRecipients();
        }

        public async Task<ServiceResult> CreateMessageAsync(CreateMessageModel model)
        {
            var apiModel = Mapper.Map<CreateMessageApiModel>(model);
            var result = await ApiService.CreateMessageAsync(apiModel).ConfigureAwait(false);

            return result.ToServiceResult();
        }

        /// <summary>
        /// isFromInbox is passed to the API unchanged.
        /// </summary>
        public async Task<ServiceResult<MessageThreadModel>> GetMessageDetailsAsync(long messageId, bool isFromInbox)
        {
            var result = await ApiService.GetMessageDetailsAsync(messageId, isFromInbox).ConfigureAwait(false);

            return result.ToServiceResult<MessageThreadModel>();
        }

        /// <summary>
        /// isInbox picks which API call archives the message; both paths are converted the same
        /// way.
        /// </summary>
        public async Task<ServiceResult> ArchiveMessageAsync(long messageId, bool isInbox)
        {
            var result = isInbox
                ? await ApiService.ArchiveInboxMessageAsync(messageId).ConfigureAwait(false)
                : await ApiService.ArchiveSentMessageAsync(messageId).ConfigureAwait(false);

            return result.ToServiceResult();
        }

        /// <summary>
        /// Returns the thread as the API sends it back after the reply.
        /// </summary>
        public async Task<ServiceResult<MessageThreadModel>> ReplyToMessageAsync(long inboxMessageId, string message)
        {
            var result = await ApiService.ReplyToMessageAsync(inboxMessageId, message).ConfigureAwait(false);

            return result.ToServiceResult<MessageThreadModel>();
        }

        public async Task<ServiceResult<IEnumerable<RecipientModel>>> GetMessageRecipientsAsync(long messageId, bool isFromInbox)
        {
            var result = await ApiService.GetMessageRecipientsAsync(messageId, isFromInbox).ConfigureAwait(false);

            return result.ToServiceResult<IEnumerable<RecipientModel>>();
        }

        public async Task<ServiceResult> MarkMessageThreadAsReadAsync(long messageId)
        {
            var result = await ApiService.MarkMessageThreadAsReadAsync(messageId).ConfigureAwait(false);

            return result.ToServiceResult();
        }

        /// <summary>
        /// Drafts are looked up by message thread id, the same Id that SaveDraftMessage writes.
        /// </summary>
        public string GetDraftMessage(long messageThreadId)
        {
            return DraftMessageDBService.Get(messageThreadId);
        }

        public void SaveDraftMessage(long messageThreadId, string text)
        {
            // The thread id becomes the record Id, so GetDraftMessage and DeleteDraftMessage reach
            // the draft by that same id.
            DraftMessageDBService.Save(new NordaTia.DB.Models.DraftMessageDBModel { Id = messageThreadId, Text = text });
        }

        public void DeleteDraftMessage(long messageThreadId)
        {
            DraftMessageDBService.Delete(messageThreadId);
        }
    }
}

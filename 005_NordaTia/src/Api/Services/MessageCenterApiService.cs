/*
 * Maps the message-center endpoints one to one. Each method awaits a single GetApiResultAsync call
 * whose Url is BaseUrl plus a message-center path, and returns the ResultApiModel unchanged. Reads
 * use GET. Creating, replying, archiving and marking a thread read use POST, and only creating and
 * replying send a body. Inbox and sent messages have separate routes, chosen either by an
 * isFromInbox flag or by separate methods. No method keeps state of its own.
 */
using Common.Api;
using Common.Api.Abstract;
using NordaTia.Api.Models;
using NordaTia.Api.Models.Message;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordaTia.Api.Services
{
    public class MessageCenterApiService : ApiService
    {
        /// <summary>
        /// The inbox and sent lists come from separate endpoints but share the same
        /// MessagesApiModel wrapper, typed by the item model.
        /// </summary>
        public async Task<ResultApiModel<MessagesApiModel<InboxMessageApiModel>>> GetInboxMessagesAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<MessagesApiModel<InboxMessageApiModel>>>(new ApiParams
            {
                Url = BaseUrl + "message-center/inbox-messages",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<MessagesApiModel<SentMessageApiModel>>> GetSentMessagesAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<MessagesApiModel<SentMessageApiModel>>>(new ApiParams
            {
                Url = BaseUrl + "message-center/sent-messages",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Only asks the server whether sending is allowed, and the answer is the bool payload.
        /// Nothing in this class stops CreateMessageAsync from being called when it is false.
        /// </summary>
        public async Task<ResultApiModel<bool>> GetSendAllowedAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<bool>>(new ApiParams
            {
                Url = BaseUrl + "message-center/send-allowed",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<IEnumerable<RecipientApiModel>>> GetRecipientsAsync()
        {
            var result = await GetApiResultAsync<ResultApiModel<IEnumerable<RecipientApiModel>>>(new ApiParams
            {
                Url = BaseUrl + "message-center/recipients",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Posts the caller's CreateMessageApiModel as the body exactly as given, with no checks
        /// here.
        /// </summary>
        public async Task<ResultApiModel> CreateMessageAsync(CreateMessageApiModel model)
        {
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = BaseUrl + "message-center/message",
                Body = model,
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel<MessageThreadApiModel>> GetMessageDetailsAsync(long messageId, bool isFromInbox)
        {
            // isFromInbox picks the path segment. For messageId 42, true gives
            // message-center/inbox-message/42/details and false gives
            // message-center/sent-message/42/details.
            var result = await GetApiResultAsync<ResultApiModel<MessageThreadApiModel>>(new ApiParams
            {
                Url = $"{BaseUrl}message-center/{(isFromInbox ? "inbox" : "sent")}-message/{messageId}/details",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Archiving uses two methods rather than a flag. Each posts with no body to the archive
        /// path of its own box, and the id travels only in the path.
        /// </summary>
        public async Task<ResultApiModel> ArchiveInboxMessageAsync(long inboxMessageId)
        {
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = $"{BaseUrl}message-center/inbox-message/{inboxMessageId}/archive",
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> ArchiveSentMessageAsync(long sentMessageId)
        {
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = $"{BaseUrl}message-center/sent-message/{sentMessageId}/archive",
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> ReplyToMessageAsync(long inboxMessageId, string messageText)
        {
            // The body is an anonymous object whose only member is Text, so the reply carries just
            // the message text. The inbox message id goes in the path.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = $"{BaseUrl}message-center/inbox-message/{inboxMessageId}/reply",
                HttpMethod = HttpMethod.Post,
                Body = new
                {
                    Text = messageText
                }
            }).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Uses the same inbox/sent switch as GetMessageDetailsAsync. Its payload is grouped
        /// recipients (GroupRecipientApiModel), not the flat RecipientApiModel list that
        /// GetRecipientsAsync returns.
        /// </summary>
        public async Task<ResultApiModel<IEnumerable<GroupRecipientApiModel>>> GetMessageRecipientsAsync(long messageId, bool isFromInbox)
        {
            var result = await GetApiResultAsync<ResultApiModel<IEnumerable<GroupRecipientApiModel>>>(new ApiParams
            {
                Url = $"{BaseUrl}message-center/{(isFromInbox ? "inbox" : "sent")}-message/{messageId}/recipients",
                HttpMethod = HttpMethod.Get
            }).ConfigureAwait(false);

            return result;
        }

        public async Task<ResultApiModel> MarkMessageThreadAsReadAsync(long inboxMessageId)
        {
            // The id follows message-center directly, with no inbox-message segment: id 7 gives
            // message-center/7/read-message-thread.
            var result = await GetApiResultAsync<ResultApiModel>(new ApiParams
            {
                Url = $"{BaseUrl}message-center/{inboxMessageId}/read-message-thread",
                HttpMethod = HttpMethod.Post
            }).ConfigureAwait(false);

            return result;
        }
    }
}

using Autofac;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Message;
using System.Threading.Tasks;

namespace NordaTia.Infrastructure.Sync
{
    public class MessagesDownloader : DataDownloader
    {
        /// <summary>
        /// Read at each download; switching it changes which list the next cycle fetches without
        /// restarting the downloader.
        /// </summary>
        public bool IsInboxSelected { get; set; }

        public MessagesDownloader()
            : base(60)
        {
        }

        /// <summary>
        /// Returns the result as object; OnDataDownloaded handlers must cast Data to the type that
        /// GetInboxMessagesAsync or GetSentMessagesAsync returns.
        /// </summary>
        protected override async Task<object> DataDownload()
        {
            if (IsInboxSelected)
            {
                var result = await IoC.Container.Resolve<MessageCenterService>().GetInboxMessagesAsync().ConfigureAwait(false);
                return result;
            }
            else
            {
                var result = await IoC.Container.Resolve<MessageCenterService>().GetSentMessagesAsync().ConfigureAwait(false);
                return result;
            }
        }
    }
}

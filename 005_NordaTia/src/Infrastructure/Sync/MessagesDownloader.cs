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
        /// GetInboxMessagesAsync or GetSentMessagesAsync returns. When the tab changes while a list
        /// downloads, the list of the tab now selected is downloaded and returned instead.
        /// </summary>
        protected override async Task<object> DataDownload()
        {
            var isInboxSelected = IsInboxSelected;
            object result;
            if (isInboxSelected)
            {
                result = await IoC.Container.Resolve<MessageCenterService>().GetInboxMessagesAsync().ConfigureAwait(false);
            }
            else
            {
                result = await IoC.Container.Resolve<MessageCenterService>().GetSentMessagesAsync().ConfigureAwait(false);
            }
            return isInboxSelected == IsInboxSelected ? result : await DataDownload().ConfigureAwait(false);
        }
    }
}

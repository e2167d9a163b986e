/*
 * Downloads one message thread's details through the DataDownloader loop, on a 60-second interval.
 * It resolves MessageCenterService from the container on every download.
 */
using Autofac;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Message;
using System.Threading.Tasks;

namespace NordaTia.Infrastructure.Sync
{
    public class MessageDetailsDownloader : DataDownloader
    {
        /// <summary>
        /// This property and MessageThreadId are read when each download starts, so a change takes
        /// effect from the next download.
        /// </summary>
        public bool IsFromInbox { get; set; }

        public long MessageThreadId { get; set; }

        public MessageDetailsDownloader()
            : base(60)
        {
        }

        protected override async Task<object> DataDownload()
        {
            var result = await IoC.Container.Resolve<MessageCenterService>().GetMessageDetailsAsync(MessageThreadId, IsFromInbox).ConfigureAwait(false);
            return result;
        }
    }
}

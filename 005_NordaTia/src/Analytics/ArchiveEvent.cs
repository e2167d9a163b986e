/*
 * Reports a message archive as "MessageArchived" plus the isFromDetails postfix, labelled with the
 * id.
 */
using NordaTia.Infrastructure.Helpers;

namespace NordaTia.Analytics
{
    public class ArchiveEvent : BaseEvent
    {
        public ArchiveEvent(long id, bool? isFromDetails = null)
            : base($"MessageArchived{AnalyticEventHelper.GetFromPostfix(isFromDetails)}", id)
        {
        }
    }
}

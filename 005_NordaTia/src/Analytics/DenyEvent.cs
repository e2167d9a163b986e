/*
 * Logs a swap denial as "SwapDenied" plus the details postfix, labelled with the id.
 */
using NordaTia.Infrastructure.Helpers;

namespace NordaTia.Analytics
{
    public class DenyEvent : BaseEvent
    {
        public DenyEvent(long id, bool isFromDetails) : base($"SwapDenied{AnalyticEventHelper.GetFromPostfix(isFromDetails)}", id)
        {
        }
    }
}

/*
 * Names the event after the ActionObject member, so Swap gives "SwapCancelled" plus the
 * isFromDetails postfix; an id, if given, becomes the label.
 */
using NordaTia.Enums;
using NordaTia.Infrastructure.Helpers;

namespace NordaTia.Analytics
{
    public class CancelEvent : BaseEvent
    {
        public CancelEvent(ActionObject actionObject, long? id = null, bool? isFromDetails = null)
            : base($"{actionObject}Cancelled{AnalyticEventHelper.GetFromPostfix(isFromDetails)}", id)
        {
        }
    }
}

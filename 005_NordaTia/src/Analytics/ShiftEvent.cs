/*
 * Builds names such as "AvailableShift_Offer" when isAvailable is true, or "Shift_Offer"
 * otherwise, then adds the isFromDetails postfix; the id is the label.
 */
using NordaTia.Enums;
using NordaTia.Infrastructure.Helpers;

namespace NordaTia.Analytics
{
    public class ShiftEvent : BaseEvent
    {
        public ShiftEvent(ActionObject actionObject, long id, bool? isFromDetails = null, bool isAvailable = false)
            : base($"{(isAvailable ? "Available" : string.Empty)}Shift_{actionObject}{AnalyticEventHelper.GetFromPostfix(isFromDetails)}", id)
        {
        }
    }
}

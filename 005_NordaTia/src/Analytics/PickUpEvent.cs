/*
 * Names the event from the request type, so Offer gives "OfferPickedUp" plus the isFromDetails
 * postfix, labelled with the id.
 */
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Enums;

namespace NordaTia.Analytics
{
    public class PickUpEvent : BaseEvent
    {
        public PickUpEvent(ShiftRequestType requestType, long id, bool? isFromDetails = null)
            : base($"{requestType}PickedUp{AnalyticEventHelper.GetFromPostfix(isFromDetails)}", id)
        {
        }
    }
}

/*
 * Names the event "{ActionObject}Submitted" plus the postfix AnalyticEventHelper derives from
 * withMessage; an optional id becomes the label.
 */
using NordaTia.Enums;
using NordaTia.Infrastructure.Helpers;

namespace NordaTia.Analytics
{
    public class SubmitEvent : BaseEvent
    {
        public SubmitEvent(ActionObject actionObject, long? id = null, bool? withMessage = null)
            : base($"{actionObject}Submitted{AnalyticEventHelper.GetWithMessagePostfix(withMessage)}", id)
        {
        }
    }
}

/*
 * Base for the app's analytics events: keeps an optional id and, when it is set, reports that id
 * as the label instead of AnalyticsEvent's own label.
 */
using Common.Analytics;

namespace NordaTia.Analytics
{
    public abstract class BaseEvent : AnalyticsEvent
    {
        public long? Id { get; }

        public BaseEvent(string name, long? id = null) : base(name)
        {
            Id = id;
        }

        public override string GetLabel()
        {
            return Id.HasValue ? Id.ToString() : base.GetLabel();
        }
    }
}

/*
 * Builds a name such as "LeftNavigationUsed_Home" from the side and the page; with no id, the base
 * label applies.
 */
using Common.Analytics;

namespace NordaTia.Analytics
{
    public class NavigationEvent : BaseEvent
    {
        public NavigationEvent(bool isLeft, string pageName)
            : base($"{(isLeft ? "Left" : "Right")}NavigationUsed_{pageName}")
        {
        }
    }
}

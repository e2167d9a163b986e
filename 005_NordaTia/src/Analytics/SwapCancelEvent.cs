/*
 * Logs "SwapCancelled_{pageName}" with no id, so the base label applies.
 */
namespace NordaTia.Analytics
{
    public class SwapCancelEvent : BaseEvent
    {
        public SwapCancelEvent(string pageName) : base($"SwapCancelled_{pageName}")
        {
        }
    }
}

/*
 * Logs a manual refresh as "{pageName}ManuallyRefreshed"; it carries no id.
 */
namespace NordaTia.Analytics
{
    public class RefreshEvent : BaseEvent
    {
        public RefreshEvent(string pageName)
            : base($"{pageName}ManuallyRefreshed")
        {
        }
    }
}

/*
 * Logs "{pageName}Opened", such as "DetailsOpened", labelled with the given id.
 */
namespace NordaTia.Analytics
{
    public class OpenEvent : BaseEvent
    {
        public OpenEvent(string pageName, long id)
            : base($"{pageName}Opened", id)
        {
        }
    }
}

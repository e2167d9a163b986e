/*
 * Logs "{objectName}ChangeSaved" for a saved change; with no id, the base label applies.
 */
namespace NordaTia.Analytics
{
    public class SaveChangeEvent : BaseEvent
    {
        public SaveChangeEvent(string objectName)
            : base($"{objectName}ChangeSaved")
        {
        }
    }
}

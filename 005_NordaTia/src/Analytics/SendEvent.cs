/*
 * Logs "{objectName}Sent"; the optional id, when given, becomes the label.
 */
namespace NordaTia.Analytics
{
    public class SendEvent : BaseEvent
    {
        public SendEvent(string objectName, long? id = null)
            : base($"{objectName}Sent", id)
        {
        }
    }
}

/*
 * The two possible sources of a menu action: MySchedule and MyTimeCalendar.
 */
namespace NordaTia.Enums
{
    public enum MenuActionSource
    {
        MySchedule,
        MyTimeCalendar
    }
}

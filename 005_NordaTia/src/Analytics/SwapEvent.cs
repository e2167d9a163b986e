/*
 * Logs "SwapEmployeeShiftPicked" when isShift is true, else "SwapEmployeePicked", labelled with
 * the id.
 */
namespace NordaTia.Analytics
{
    public class SwapEvent : BaseEvent
    {
        public SwapEvent(long id, bool isShift)
            : base($"SwapEmployee{(isShift ? "Shift" : string.Empty)}Picked", id)
        {
        }
    }
}

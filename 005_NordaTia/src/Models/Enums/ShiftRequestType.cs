/*
 * Member names feed PickUpEvent names, so renaming one changes the logged events.
 */
namespace NordaTia.Models.Enums
{
    public enum ShiftRequestType
    {
        Unknown,
        Offer,
        Open,
        Swap
    }
}

/*
 * Member names become analytics event names, so renaming one changes the logged events.
 */
namespace NordaTia.Enums
{
    public enum ActionObject
    {
        Offer,
        Swap,
        TakeBack,
        OpenDetails,
        PickUpRequest,
        Photo
    }
}

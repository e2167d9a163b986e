/*
 * Wraps a BaseAddressModel together with a flag for pending changes.
 */
namespace NordaTia.Models.Profile
{
    public class AddressModel
    {
        public BaseAddressModel Address { get; set; }
        public bool HasPendingChanges { get; set; }
    }
}

/*
 * Address screen data: the current address, the country and state choices, and whether changes are
 * still pending.
 */
using System.Collections.Generic;

namespace NordaTia.Api.Models.Profile
{
    public class AddressApiModel
    {
        public BaseAddressApiModel AddressDto { get; set; }
        public IEnumerable<RegionApiModel> AllCountries { get; set; }
        public IEnumerable<RegionApiModel> AllStates { get; set; }
        public bool HasPendingChanges { get; set; }
    }
}

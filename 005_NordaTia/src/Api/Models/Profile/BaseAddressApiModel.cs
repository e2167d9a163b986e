/*
 * Postal address fields, with country and state given as nullable numeric keys rather than names.
 */
namespace NordaTia.Api.Models.Profile
{
    public class BaseAddressApiModel
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string CityName { get; set; }
        public long? CountryPk { get; set; }
        public long? StatePk { get; set; }
        public string ZipCode { get; set; }
    }
}

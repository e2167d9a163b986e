/*
 * Address fields as data: two address lines, city and zip code as strings, plus nullable long
 * CountryPk and StatePk.
 */
namespace NordaTia.Models.Profile
{
    public class BaseAddressModel
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string CityName { get; set; }
        public long? CountryPk { get; set; }
        public long? StatePk { get; set; }
        public string ZipCode { get; set; }
    }
}

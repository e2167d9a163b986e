/*
 * Phone number together with the name of its country.
 */
namespace NordaTia.Api.Models.Profile
{
    public class PhoneApiModel
    {
        public string PhoneCountryName { get; set; }
        public string PhoneNumber { get; set; }
    }
}

/*
 * Id and name pair, used for the country and state choices in AddressApiModel.
 */
namespace NordaTia.Api.Models.Profile
{
    public class RegionApiModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}

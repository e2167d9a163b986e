/*
 * Country entry for phone input: full and short names, dialing code and phone mask.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class CountryApiModel
    {
        [JsonProperty("countryName")]
        public string Name { get; set; }
        
        [JsonProperty("shortCountryName")]
        public string ShortName { get; set; }
        
        /// <summary>
        /// Declared as uint, so a negative dialing code cannot be held; the JSON name is phoneCode.
        /// </summary>
        [JsonProperty("phoneCode")]
        public uint PhonePrefix { get; set; }
        
        [JsonProperty("internationalPhoneMask")]
        public string PhoneTemplate { get; set; }
    }
}

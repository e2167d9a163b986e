/*
 * Email and phone with their visibility flags and a region; the flags bind to emailShown and
 * phoneShown.
 */
using Newtonsoft.Json;

namespace NordaTia.Api.Models.Profile
{
    public class ContactInformationApiModel
    {
        public string Email { get; set; }

        [JsonProperty("emailShown")]
        public bool IsEmailShown { get; set; }

        public string PhoneNumber { get; set; }

        [JsonProperty("phoneShown")]
        public bool IsPhoneShown { get; set; }

        public string Region { get; set; }
    }
}

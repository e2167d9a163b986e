/*
 * Country data: a name, a short name, an unsigned phone prefix and a phone template string.
 */
namespace NordaTia.Models.Profile
{
    public class CountryModel
    {
        public string Name { get; set; }

        public string ShortName { get; set; }

        public uint PhonePrefix { get; set; }

        public string PhoneTemplate { get; set; }
    }
}

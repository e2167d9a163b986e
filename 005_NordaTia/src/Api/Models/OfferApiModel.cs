/*
 * Serializable model holding a single Message string.
 */
namespace NordaTia.Api.Models
{
    public class OfferApiModel
    {
        public string Message { get; set; }
    }
}

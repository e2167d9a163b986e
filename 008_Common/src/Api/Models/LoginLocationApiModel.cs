/*
 * One location offered at login; its id and name are mapped into LocationDBModel records.
 */
namespace Common.Api.Models
{
    public class LoginLocationApiModel
    {
        public string LocationName { get; set; }

        public long LocationId { get; set; }

        public bool Customer { get; set; }

        public bool Location { get; set; }

        public bool IsCustomer { get; set; }

        public bool IsLocation { get; set; }
    }
}

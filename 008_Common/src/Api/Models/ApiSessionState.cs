/*
 * Describes the session returned at login: the customer, the current location with its name, code
 * and address parts, number, currency and date formatting strings, the session string and the
 * logged-in user. The login extensions read its location id, location name and the user's
 * permissions.
 */
namespace Common.Api.Models
{
    public class ApiSessionState
    {
        public string GroupingSeparator { get; set; }

        public string CurrencySymbol { get; set; }

        public string DecimalPoint { get; set; }

        public long CustomerId { get; set; }

        public string LocationFullAddress { get; set; }

        public string LocationName { get; set; }

        public long LocationId { get; set; }

        public bool Corporate { get; set; }

        public string SessionString { get; set; }

        public string DateFormat { get; set; }

        public string LocationCityName { get; set; }

        public string LocationAddress1 { get; set; }

        public string LocationAddress2 { get; set; }

        public SessionUser SessionUser { get; set; }

        public string LocationCode { get; set; }
    }
}

using Common.Models.Enums;

namespace NordaTia.Api.Models
{
    /// <summary>
    /// Session data the server returns after login.
    /// </summary>
    public class LoginDataApiModel
    {
        /// <summary>
        /// Date format common for company
        /// </summary>
        public string DateFormat { get; set; }

        /// <summary>
        /// Separator the company uses for decimal numbers; the app should format and parse numbers
        /// with it rather than the device locale.
        /// </summary>
        public string DecimalSeparator { get; set; }

        /// <summary>
        /// Account Id
        /// </summary>
        public long AccountId { get; set; }

        /// <summary>
        /// First Name
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Last Name
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Employee Location
        /// </summary>
        public long LocationId { get; set; }

        /// <summary>
        /// Employee Location Name
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// Role
        /// </summary>
        public Role Role { get; set; }

        /// <summary>
        /// Web app version
        /// </summary>
        public string WebAppVersion { get; set; }

        /// <summary>
        /// First time login
        /// </summary>
        public bool FirstLogin { get; set; }

        /// <summary>
        /// Site name
        /// </summary>
        public string SiteName { get; set; }
    }
}

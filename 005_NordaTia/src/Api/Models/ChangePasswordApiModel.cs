namespace NordaTia.Api.Models
{
    /// <summary>
    /// Body for ChangePasswordAsync; both values are sent as given.
    /// </summary>
    public class ChangePasswordApiModel
    {
        /// <summary>
        /// New password
        /// </summary>
        public string NewPassword { get; set; }

        /// <summary>
        /// The old password
        /// </summary>
        public string OldPassword { get; set; }
    }
}

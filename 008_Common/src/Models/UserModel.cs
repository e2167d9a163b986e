/*
 * Plain data holder for one user's account data: id, site name, login, password, first and last
 * name, a remember-me flag, a LocationModel and a Role. It has no behavior of its own.
 */
using Common.Models.Enums;

namespace Common.Models
{
    public class UserModel
    {
        #region Properties

        public long UserId { get; set; }
        
        public string SiteName { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool RememberMe { get; set; }

        public LocationModel Location { get; set; }

        public Role Role { get; set; }

        #endregion
    }
}

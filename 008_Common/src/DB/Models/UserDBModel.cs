/*
 * Realm record for a local user, stored under the class name User with UserId as primary key. The
 * password is stored only as bytes from EncryptionHelper and the role as an int. The public
 * Password and Role properties convert these values on every access.
 */
using Common.Enums;
using Common.Helpers;
using Common.Models.Enums;
using Realms;

namespace Common.DB.Models
{
    [MapTo("User")]
    public class UserDBModel : RealmObject
    {
        #region RealmProperties

        [PrimaryKey]
        [MapTo("UserId")]
        public long UserId { get; set; }

        [MapTo("SiteName")] public string SiteName { get; set; }

        [MapTo("Login")] public string Login { get; set; }

        /// <summary>
        /// Private stored bytes behind Password; every read of Password decrypts them again.
        /// </summary>
        [MapTo("Password")] private byte[] _password { get; set; }

        [MapTo("FirstName")] public string FirstName { get; set; }

        [MapTo("LastName")] public string LastName { get; set; }

        [MapTo("RememberMe")] public bool RememberMe { get; set; }

        [MapTo("IsLoggedIn")] public bool IsLoggedIn { get; set; }

        [MapTo("Role")] private int _role { get; set; }

        [MapTo("Location")] public LocationDBModel Location { get; set; }

        [MapTo("Avatar")] public byte[] Avatar { get; set; }
        #endregion
        #region EncryptProperties
        
        public string Password
        {
            get { return EncryptionHelper.DecryptString(_password); }
            set { _password = EncryptionHelper.EncryptString(value); }
        }

        public Role Role
        {
            // Casts the stored int straight to Role without checking that the value is defined.
            get { return (Role) _role; }
            set { _role = (int) value; }
        }
        #endregion
    }
}

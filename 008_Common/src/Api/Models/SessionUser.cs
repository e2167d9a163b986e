/*
 * Profile of the logged-in user inside the session state: ids, names, language, group, a
 * multi-location flag and permission strings that ApplyServerSettings turns into app permissions
 * through PermissionHelper.
 */
using System.Collections.Generic;

namespace Common.Api.Models
{
    public class SessionUser
    {
        public long CreatorLocationId { get; set; }

        public string Username { get; set; }

        public long UserId { get; set; }

        public string UserFirstName { get; set; }

        public string UserLastName { get; set; }

        public string UserFullName { get; set; }

        public string UserLanguage { get; set; }

        public int UserGroupId { get; set; }

        public bool HasMultipleLocations { get; set; }
        
        public IList<string> PermissionList { get; set; }
    }
}

/*
 * Result data holding one flag: whether an avatar update was requested.
 */
namespace NordaTia.Models.Profile
{
    public class AvatarUpdateResultModel
    {
        public bool AvatarUpdateRequested { get; set; }
    }
}

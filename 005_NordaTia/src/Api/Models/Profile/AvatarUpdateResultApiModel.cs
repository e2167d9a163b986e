/*
 * Reports whether an avatar update was requested.
 */
namespace NordaTia.Api.Models.Profile
{
    public class AvatarUpdateResultApiModel
    {
        public bool AvatarUpdateRequested { get; set; }
    }
}

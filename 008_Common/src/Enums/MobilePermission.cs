/*
 * Mobile permissions by number; the only member starts at 1, so 0 has no name.
 */
namespace Common.Enums
{
	public enum MobilePermission
	{
		Notifications = 1,
	}
}

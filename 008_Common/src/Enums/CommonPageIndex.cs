/*
 * Indexes the pages shared by all applications, from login and host name through to home.
 */
namespace Common.Enums
{
	public enum CommonPageIndex
	{
		Login,
		HostName,
		SelectLocationAfterLogin,
		SelectLocation,
		ReleaseNotes,
		Home
	}
}

/*
 * Reachability results; the web worker reports any reply other than 200 or 204 as Redirect.
 */
namespace Common.Enums
{
	public enum NetworkStatus
	{
		Offline,
		Online,
		Redirect
	}
}

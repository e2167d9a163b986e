/*
 * Lists the application variants; BaseApiService writes the member name into the user agent.
 */
namespace Common.Enums
{
	public enum ApplicationType
	{
		Counter,
		Impact,
		Reconciler,
		LineCheck,
		KitchenSync,
		SyroFen,
		ESPMobile
	}
}

/*
 * Outcome of restoring app state: fully restored, partially restored, or not restored.
 */
namespace Common.Infrastructure.PageRestore
{
	public enum AppStateRestoreResult
	{
		FullyRestored,
		PartiallyRestored,
		NotRestored
	}
}

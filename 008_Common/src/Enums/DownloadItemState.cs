/*
 * Names the states a download item can be in, from not configured to completed or terminated.
 */
namespace Common.Enums
{
	public enum DownloadItemState
	{
		NotConfigured,
		Configured,
		Merged,
		Downloading,
		Completed,
		Terminated
	}
}

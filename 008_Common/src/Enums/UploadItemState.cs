/*
 * Names the states an upload item can be in, with Failed listed separately from Terminated.
 */
namespace Common.Enums
{
	public enum UploadItemState
	{
		NotConfigured,
		Configured,
		Uploading,
		Completed,
		Terminated,
		Failed
	}
}

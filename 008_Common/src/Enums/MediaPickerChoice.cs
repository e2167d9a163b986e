/*
 * Choices a media picker can return: cancel, delete, camera or photo library.
 */
namespace Common.Enums
{
	public enum MediaPickerChoice
	{
		Cancel,
		Delete,
		Camera,
		Library
	}
}

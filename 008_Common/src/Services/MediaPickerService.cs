/*
 * Lets the user take a photo with the camera or pick one from the library, or choose delete, and
 * returns the chosen option with any file path. GetPicture either uses a preset choice or shows an
 * action sheet, maps the tapped label back to a MediaPickerChoice, and then calls the camera or
 * gallery helper. Each helper checks device support and permissions first. It shows an alert and
 * returns null when it cannot go on or the picker throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Plugin.Media;
using Plugin.Media.Abstractions;

using Xamarin.Forms;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Common.Infrastructure.Interfaces;
using Common.Resources.Multilingual;
using Common.Enums;
using Common.Infrastructure.Extensions;

namespace Common.Services
{
	public class MediaPickerOptions
	{
		public MediaPickerOptions()
		{
			CameraDevice = CameraDevice.Rear;
			ShowDeleteItem = false;
			Title = CommonLabels.MediaPickerMenuTitle;
		}

		public CameraDevice CameraDevice { get; set; }
		public bool ShowDeleteItem { get; set; }
		public string Title { get; set; }
		public MediaPickerChoice PresetChoice { get; set; }
	}

	public static class MediaPickerService
	{
		/// <summary>
		/// Set for the length of one camera or gallery call and reset to null in finally; both
		/// helpers share it, so it holds only the latest call's token.
		/// </summary>
		private static CancellationTokenSource _cancellationTokenSource;

		public static async Task<(MediaPickerChoice Choice, string FilePath)> GetPicture(MediaPickerOptions options = null)
		{
			await CrossMedia.Current.Initialize().ConfigureAwait(true);

			var choice = MediaPickerChoice.Cancel;
			string filePath = null;
			var currentOptions = options ?? new MediaPickerOptions();
			var actionMenuResult = string.Empty;

			// A Camera or Library preset skips the menu by using the label that menu item would
			// have returned; any other preset value shows the action sheet.
			switch (currentOptions.PresetChoice)
			{
				case MediaPickerChoice.Camera:
					actionMenuResult = CommonLabels.MediaPickerCameraMenuItem;
					break;
				case MediaPickerChoice.Library:
					actionMenuResult = CommonLabels.MediaPickerLibraryMenuItem;
					break;
				default:
					// The destruction button is passed as null when ShowDeleteItem is false, so
					// the sheet then offers only Cancel, Library and Camera.
					actionMenuResult = await BaseApp.NavPage.DisplayActionSheet(
						currentOptions.Title,
						CommonLabels.Cancel,
						currentOptions.ShowDeleteItem ? CommonLabels.MediaPickerDeleteMenuItem : null,
						CommonLabels.MediaPickerLibraryMenuItem,
						CommonLabels.MediaPickerCameraMenuItem
					).ConfigureAwait(true);
					break;
			}

			// The result is matched by label text; Cancel, a dismissed sheet or any unmatched text
			// falls through and returns Cancel with a null path.
			if (actionMenuResult == CommonLabels.MediaPickerDeleteMenuItem)
			{
				choice = MediaPickerChoice.Delete;
			}
			else if (actionMenuResult == CommonLabels.MediaPickerCameraMenuItem)
			{
				choice = MediaPickerChoice.Camera;
				filePath = await UseCameraAsync(currentOptions.CameraDevice).ConfigureAwait(false);
			}
			else if (actionMenuResult == CommonLabels.MediaPickerLibraryMenuItem)
			{
				choice = MediaPickerChoice.Library;
				filePath = await UsePhotoGalleryAsync().ConfigureAwait(false);
			}

			return (Choice: choice, FilePath: filePath);
		}

		/// <summary>
		/// Returns null for a null or empty path, or when the compressor gives no readable stream;
		/// otherwise it allocates a buffer of the stream's full length and fills it with one read.
		/// </summary>
		public static async Task<byte[]> GetCompressedPicture(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				var compressor = DependencyService.Get<IImageCompressor>();
				var compressedStream = await compressor.CompressAsync(path, 360, 640).ConfigureAwait(false);
				if (compressedStream != null && compressedStream.CanRead)
				{
					byte[] picture = new byte[compressedStream.Length];
					await compressedStream.ReadAsync(picture, 0, (int)compressedStream.Length).ConfigureAwait(false);

					return picture;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the photo path, or null when the camera is missing, capture is unsupported,
		/// permission is refused, the plugin returns no file, or capture throws; each case except
		/// the no-file one shows an alert.
		/// </summary>
		private static async Task<string> UseCameraAsync(CameraDevice cameraDevice)
		{
			var canCheckPermissions = CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported;
			if (canCheckPermissions && await CheckPermissionsAsync(Permission.Camera).ConfigureAwait(true))
			{
				try
				{
					_cancellationTokenSource = new CancellationTokenSource();

					var mediaOptions = new StoreCameraMediaOptions
					{
						DefaultCamera = cameraDevice
					};

					using (var file = await CrossMedia.Current.TakePhotoAsync(mediaOptions, _cancellationTokenSource.Token).ConfigureAwait(false))
					{
						if (file != null)
							return file.Path;
					}
				}
				catch
				{
					// The alert is sent to the main thread because the earlier awaits use
					// ConfigureAwait(false) and may resume on a background thread.
					await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
					{
						await BaseApp.NavPage.DisplayAlert(
							CommonLabels.Error,
							CommonLabels.MediaPickerTakePhotoError,
							CommonLabels.Ok
						).ConfigureAwait(false);
					}).ConfigureAwait(false);
				}
				finally
				{
					_cancellationTokenSource = null;
				}
			}
			else
			{
				await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
				{
					await BaseApp.NavPage.DisplayAlert(
						CommonLabels.Error, 
						CommonLabels.MediaPickerCameraNotAvailableError, 
						CommonLabels.Ok
					).ConfigureAwait(false);
				}).ConfigureAwait(false);
			}
			return null;
		}

		/// <summary>
		/// Follows the same flow as UseCameraAsync, but it checks only IsPickPhotoSupported and the
		/// Photos permission, and it shows the picker full screen.
		/// </summary>
		private static async Task<string> UsePhotoGalleryAsync()
		{
			var canCheckPermissions = CrossMedia.Current.IsPickPhotoSupported;
			if (canCheckPermissions && await CheckPermissionsAsync(Permission.Photos).ConfigureAwait(true))
			{
				try
				{
					_cancellationTokenSource = new CancellationTokenSource();

					var mediaOptions = new PickMediaOptions
					{
						ModalPresentationStyle = MediaPickerModalPresentationStyle.FullScreen
					};

					using (var file = await CrossMedia.Current.PickPhotoAsync(mediaOptions, _cancellationTokenSource.Token).ConfigureAwait(false))
					{
						if (file != null)
							return file.Path;
					}
				}
				catch
				{
					await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
					{
						await BaseApp.NavPage.DisplayAlert(
							CommonLabels.Error,
							CommonLabels.MediaPickerPickPhotoError,
							CommonLabels.Ok
						).ConfigureAwait(false);
					}).ConfigureAwait(false);
				}
				finally
				{
					_cancellationTokenSource = null;
				}
			}
			else
			{
				await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
				{
					await BaseApp.NavPage.DisplayAlert(
						CommonLabels.Error,
						CommonLabels.MediaPickerGalleryNotAvailableError,
						CommonLabels.Ok
					).ConfigureAwait(false);
				}).ConfigureAwait(false);
			}
			return null;
		}

		/// <summary>
		/// Pairs the given permission with Storage. If either is not granted, it requests both in
		/// one call and returns true only if both come back granted. Example: Photos granted but
		/// Storage denied triggers a request, and a second Storage denial returns false.
		/// </summary>
		private static async Task<bool> CheckPermissionsAsync(Permission permission)
		{
			var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(permission).ConfigureAwait(false);
			var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage).ConfigureAwait(false);

			if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
			{
				var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { permission, Permission.Storage }).ConfigureAwait(false);
				return results[permission] == PermissionStatus.Granted && results[Permission.Storage] == PermissionStatus.Granted;
			}

			return true;
		}
	}
}

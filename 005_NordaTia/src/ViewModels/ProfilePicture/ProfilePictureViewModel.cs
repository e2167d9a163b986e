/*
 * Lets the user preview, retake and upload a profile picture. PopulateDataAsync loads the file at
 * ImagePath, crops landscape images to a centred square and scales images larger than 640 pixels.
 * It keeps the result as PNG bytes in Image, which ImageSource exposes to the view. Portrait
 * camera shots are not cropped here; their size is recorded in ImageSize so SubmitCommand can crop
 * them just before SaveAvatarAsync. RetakeCommand picks a new file and reloads by setting
 * IsFirstLoad.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Enums;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.DataServices;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Profile;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using Plugin.ImageEdit;
using Plugin.ImageEdit.Abstractions;
using Plugin.Media.Abstractions;

namespace NordaTia.ViewModels.ProfilePicture
{
	[AnalyticsPage("ProfilePicture")]
    public class ProfilePictureViewModel : BaseNavigationPageViewModel
    {
        private ICommand _submitCommand;
        private ICommand _retakeCommand;
		/// <summary>
		/// Stays Size.Zero except for portrait camera images, where it tells SubmitCommand that a
		/// crop is still needed.
		/// </summary>
		private Size _imageSize;

		public string ImagePath { get; set; }
		public bool IsFromCamera { get; set; }
		public byte[] Image { get; set; }

		public Size ImageSize
		{
			get { return _imageSize; }
			set { SetProperty(ref _imageSize, value); }
		}
		public ImageSource ImageSource
		{
			get
			{
				if (Image != null)
				{
					// The factory creates a fresh MemoryStream over the same bytes each time the
					// source asks for a stream.
					return ImageSource.FromStream(() => new MemoryStream(Image));
				}
				return null;
			}
		}

		public ICommand RetakeCommand
		{
			get
			{
				return _retakeCommand ?? (_retakeCommand = new ThreadSafeCommand(async () =>
				{
					AnalyticsService.TrackEvent(new ButtonPressedEvent("Retake"));
					// The retake uses the same source, camera or library, as the original picture.
					var result = await MediaPickerService.GetPicture(new MediaPickerOptions
					{
						Title = Labels.ProfilePicture,
						CameraDevice = CameraDevice.Front,
						PresetChoice = IsFromCamera ? MediaPickerChoice.Camera : MediaPickerChoice.Library
					}).ConfigureAwait(false);

					// An empty path leaves the current image untouched.
					if (!string.IsNullOrEmpty(result.FilePath))
					{
						ImagePath = result.FilePath;
						IsFirstLoad = true;
						PopulateData();
					}
				}));
			}
		}

		public ICommand SubmitCommand
		{
			get
			{
				return _submitCommand ?? (_submitCommand = new ThreadSafeCommand(async () =>
                {
					IsLoading = true;

					var image = Image;

					// The check uses the recorded pre-resize size, but the crop applies to the
					// stored bytes and keeps the top square of side Width. For example, a stored
					// 480x640 image becomes 480x480.
					if (ImageSize.Height > ImageSize.Width)
					{
						using (var modifyImage = await CrossImageEdit.Current.CreateImageAsync(image).ConfigureAwait(false))
						{
							modifyImage.Crop(0, 0, modifyImage.Width, modifyImage.Width);
							image = modifyImage.ToPng();
						}
					}

                    var result = await ProfileService.SaveAvatarAsync(image).ConfigureAwait(false);

                    if (result.Success)
					{
						AnalyticsService.TrackEvent(new SubmitEvent(ActionObject.Photo));

						// A missing Data counts as a pending approval, so the toast defaults to
						// AvatarRequestSuccess.
						var isApproval = result.Data?.AvatarUpdateRequested ?? true;
						MyProfileViewModel.ToastMessage = isApproval 
							? Labels.AvatarRequestSuccess 
							: NordaTia.Resources.Multilingual.Labels.ChangesSaved;
							
                        // Calling base.Back skips this class's Back override, so a successful
                        // submit is not tracked as a cancel.
                        base.Back();
                    }
					else
					{
						await BaseApp.ShowError(result).ConfigureAwait(false);
					}

					IsLoading = false;

                }));
			}
		}

		private ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

		public ProfilePictureViewModel()
        {
			PageTitle = Labels.ProfilePicture;
			IsCancelOnBackButton = true;
        }

		#region Public methods
		/// <summary>
		/// Every route out through this override records a cancel event first.
		/// </summary>
		public override void Back()
		{
			AnalyticsService.TrackEvent(new CancelEvent(ActionObject.Photo));
			base.Back();
		}
		#endregion

        protected async override Task PopulateDataAsync()
		{
			if (IsFirstLoad)
			{
				var image = DependencyService.Get<IFileManagerService>(DependencyFetchTarget.GlobalInstance).GetFile(ImagePath);
				var imageSize = Size.Zero;

				using (var modifyImage = await CrossImageEdit.Current.CreateImageAsync(image).ConfigureAwait(false))
				{
					if (modifyImage.Width > modifyImage.Height)
					{
						// Landscape images are cropped to a centred square of side Height. For
						// example, 1200x800 gives an x offset of (1200-800)/2 = 200 and an 800x800
						// square.
						modifyImage.Crop((modifyImage.Width - modifyImage.Height) / 2, 0, modifyImage.Height, modifyImage.Height);
					}
					else if (IsFromCamera && modifyImage.Height > modifyImage.Width)
					{
						imageSize = new Size(modifyImage.Width, modifyImage.Height);
					}
					// Resizes only when either side exceeds 640.
					if (modifyImage.Height > 640 || modifyImage.Width > 640)
					{
						modifyImage.Resize(640);
					}
					Image = modifyImage.ToPng();
				}

				// Image has no change notification, so ImageSource is announced here. Clearing
				// IsFirstLoad stops later populates from reloading the file.
				OnPropertyChanged(nameof(ImageSource));
				ImageSize = imageSize;
				IsFirstLoad = false;
			}
        }
    }
}

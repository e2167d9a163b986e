/*
 * Backs the profile page: it shows the signed-in user's names and avatar, a fixed list of option
 * rows that each push a settings page, and a command to replace or delete the avatar. The avatar
 * is read from ProfileService on every access. Changes to it are surfaced by raising
 * AvatarImageSource, either after a deletion or when ProfileService sends the "AvatarUpdateKey"
 * message. OnAppearing subscribes to that message and OnDisappearing unsubscribes, so the two go
 * in pairs. A toast text placed in the static ToastMessage is shown once on the next appearing and
 * then cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Enums;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Services;
using Common.UI;
using Common.UI.CustomControls;
using Common.UI.Interfaces;
using Common.ViewModels;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Pages.ContactInformation;
using NordaTia.Pages.EmergencyContactInformation;
using NordaTia.Pages.ManageAddress;
using NordaTia.Pages.NotificationSettings;
using NordaTia.Pages.ProfilePicture;
using NordaTia.Pages.SecuritySettings;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyProfile
{
    [AnalyticsPage("MyProfile")]
    public class MyProfileViewModel : BaseDetailPageViewModel
    {
        /// <summary>
        /// Static and public, so it can be set from outside any instance. OnAppearing shows it in a
        /// toast once and then resets it to null.
        /// </summary>
        public static string ToastMessage { get; set; }

        public string FirstName { get; }
        public string LastName { get; }

        /// <summary>
        /// Computed on every read with no cached value; raising this property makes bindings fetch
        /// the current avatar again.
        /// </summary>
        public ImageSource AvatarImageSource =>
            ProfileService.GetAvatarSource();

        private ProfileService ProfileService { get; } =
            IoC.Container.Resolve<ProfileService>();

        private ICommand _changePhotoCommand;
        /// <summary>
        /// Created lazily on first read and reused afterwards.
        /// </summary>
        public ICommand ChangePhotoCommand => _changePhotoCommand ?? (_changePhotoCommand = new ThreadSafeCommand(async () =>
        {
            AnalyticsService.TrackEvent(new ButtonPressedEvent("TakePhoto"));

            // The delete entry is offered only when an avatar exists. Item1 is the chosen action
            // and Item2 is the string handed on to ProfilePicturePage.
            var pickerChoice = await MediaPickerService.GetPicture(new MediaPickerOptions()
            {
                Title = Labels.ProfilePicture,
                CameraDevice = Plugin.Media.Abstractions.CameraDevice.Front,
                ShowDeleteItem = ProfileService.HasAvatar()
            }).ConfigureAwait(false);

            // A camera or library choice with a non-empty Item2 opens ProfilePicturePage and stops
            // here. Such a choice with an empty Item2 falls through and does nothing, because only
            // Delete is handled below.
            if (!string.IsNullOrEmpty(pickerChoice.Item2) &&
                (pickerChoice.Item1 == MediaPickerChoice.Camera ||
                 pickerChoice.Item1 == MediaPickerChoice.Library))
            {
                await Nav.Instance.Push(() => new ProfilePicturePage(pickerChoice.Item1, pickerChoice.Item2)).ConfigureAwait(false);
                return;
            }

            if (pickerChoice.Item1 == MediaPickerChoice.Delete)
            {
                // IsLoading brackets the deletion call. On success the avatar property is raised
                // so the image refreshes; otherwise the result is shown as an error.
                IsLoading = true;
                var deletionResult = await ProfileService.DeleteAvatarAsync().ConfigureAwait(false);
                if (deletionResult.Success)
                {
                    AnalyticsService.TrackEvent(new ButtonPressedEvent("DeletePhoto"));
                    OnPropertyChanged(nameof(AvatarImageSource));
                }
                else
                {
                    await Common.BaseApp.ShowError(deletionResult).ConfigureAwait(false);
                }

                IsLoading = false;
            }
        }));

        public override void OnAppearing()
        {
            base.OnAppearing();
            PageTitle = Labels.MyProfile;
            PopulateData();
            // OptionItems is built once at construction; raising it here makes bindings read the
            // list again each time the page appears.
            OnPropertyChanged(nameof(OptionItems));
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                ToastView.ShowToast(
                    ToastMessage,
                    Resources.AppResources.Styles.ToastViewStyle);
                ToastMessage = null;
            }

            // Subscribed on each appearing and removed in OnDisappearing, so the avatar refreshes
            // while the page is shown whenever ProfileService posts this key.
            MessagingCenter.Subscribe<ProfileService>(this, "AvatarUpdateKey", s =>
            {
                OnPropertyChanged(nameof(AvatarImageSource));
            });
        }

        public void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<ProfileService>(this, "AvatarUpdateKey");
        }

        /// <summary>
        /// Five rows, each with a label, an icon file name, an OptionName and a command that pushes
        /// its settings page. This class never changes the list after construction.
        /// </summary>
        public IList<OptionItemViewModel> OptionItems { get; } = new List<OptionItemViewModel>
        {
            new OptionItemViewModel
            {
                Text = Labels.Notifications,
                ImageSource = ImageSource.FromFile("profile_notifications"),
                Command = new ThreadSafeCommand(async () =>
                {
                    await Nav.Instance.Push(() => new NotificationSettingsPage()).ConfigureAwait(false);
                }),
                OptionName = "ProfileNotifications",
            },
            new OptionItemViewModel
            {
                Text = Labels.ContactInformation,
                ImageSource = ImageSource.FromFile("profile_contacts"),
                Command = new ThreadSafeCommand(async () =>
                {
                    await Nav.Instance.Push(() => new ContactInformationPage()).ConfigureAwait(false);
                }),
                OptionName = "ProfileContacts",
            },
            new OptionItemViewModel
            {
                Text = Labels.Address,
                ImageSource = ImageSource.FromFile("profile_address"),
                Command = new ThreadSafeCommand(async () =>
                {
                    await Nav.Instance.Push(() => new ManageAddressPage()).ConfigureAwait(false);
                }),
                OptionName = "ProfileAddress",
            },
            new OptionItemViewModel
            {
                Text = Labels.EmergencyContactInfo,
                ImageSource = ImageSource.FromFile("profile_emergency"),
                Command = new ThreadSafeCommand(async () =>
                {
                    await Nav.Instance.Push(() => new EmergencyContactInformationPage()).ConfigureAwait(false);
                }),
                OptionName = "ProfileEmergency",
            },
            new OptionItemViewModel
            {
                Text = Labels.Security,
                ImageSource = ImageSource.FromFile("profile_security"),
                Command = new ThreadSafeCommand(async () =>
                {
                    await Nav.Instance.Push(() => new SecuritySettingsPage()).ConfigureAwait(false);
                }),
                OptionName = "ProfileSecurity",
            }
        };

        /// <summary>
        /// The names are copied from the current user once. Being get-only, they stay fixed for
        /// this model's lifetime.
        /// </summary>
        public MyProfileViewModel()
        {
            var loginService = IoC.Container.Resolve<ILoginService>();
            FirstName = loginService.CurrentUser.FirstName;
            LastName = loginService.CurrentUser.LastName;
        }
    }

    /// <summary>
    /// Plain data for one option row. ImageSource defaults to the "add" image when not set, and no
    /// property raises change notifications.
    /// </summary>
    public class OptionItemViewModel : BaseViewModel, IAutomationView
    {
        public string Text { get; set; }

        public ImageSource ImageSource { get; set; } = ImageSource.FromFile("add");

        public ICommand Command { get; set; }

        public string OptionName { get; set; }
    }
}

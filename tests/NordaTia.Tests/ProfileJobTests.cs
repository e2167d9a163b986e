/*
 * End-to-end xUnit tests that drive the running app through its profile screens: the profile rows,
 * contact, address, emergency, picture, security, password, notification, verification and
 * relaunch flows. Each test starts an AppRun, logs in through OpenProfile, then changes view-model
 * properties inside run.Do and taps commands with run.Tap. It checks results in three places: the
 * page now in front, the view model's error and enabled state, and the server state reached
 * through run.Server.State. ToastWatch must be created before the action whose toast is checked,
 * because it records only toasts added after it subscribes. Several tests end by asserting that
 * Phone.MainQueue.Errors is empty, so any exception on the UI queue fails them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using Common.Infrastructure;
using Common.UI.CustomControls;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Enums;
using NordaTia.Resources.Multilingual;
using NordaTia.StandIns;
using NordaTia.ViewModels.ChangePassword;
using NordaTia.ViewModels.ContactInformation;
using NordaTia.ViewModels.EmergencyContactInformation;
using NordaTia.ViewModels.ManageAddress;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MyProfile;
using NordaTia.ViewModels.NotificationSettings;
using NordaTia.ViewModels.PhoneVerification;
using NordaTia.ViewModels.ProfilePicture;
using NordaTia.ViewModels.SecuritySettings;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using CommonLabels = Common.Resources.Multilingual.CommonLabels;

namespace NordaTia.Tests
{
    /// <summary>
    /// Tests run on the shared Phone screen and main queue, and each one disposes its AppRun
    /// through a using declaration.
    /// </summary>
    public class ProfileJobTests
    {
        /// <summary>Logged in, then the side-menu header: My profile in front.</summary>
        private static MyProfileViewModel OpenProfile(AppRun run, string user = "anna", string password = "Anna-2026")
        {
            // The order matters: the server address comes before logging in, and the schedule
            // screen must be shown before the side-menu header can be tapped. The defaults log in
            // the default seeded user; other tests pass another user's name and password.
            run.EnterServerAddress();
            run.LogIn(user, password);
            // Waiting for the schedule screen makes sure the login has finished before the menu is
            // used.
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            run.Tap(Menu().HeaderCommand);
            return run.Screen<MyProfileViewModel>();
        }

        /// <summary>
        /// Single throws if no shown page, or more than one, has a MasterPageViewModel binding
        /// context, so a missing or duplicated side menu fails the test right here.
        /// </summary>
        private static MasterPageViewModel Menu() =>
            Phone.Screen.ShownPages.Select(p => p.BindingContext).OfType<MasterPageViewModel>().Single();

        /// <summary>
        /// Rows are found by OptionName, such as "ProfileContacts". A name that matches no row, or
        /// more than one row, makes Single throw.
        /// </summary>
        private static OptionItemViewModel Row(MyProfileViewModel profile, string name) =>
            profile.OptionItems.Single(o => o.OptionName == name);

        /// <summary>
        /// Runs through run.Do so the hardware back press is delivered on the app's side rather
        /// than called directly from the test thread.
        /// </summary>
        private static void Back(AppRun run) => run.Do(() => Phone.Screen.CurrentPage.SendBackButtonPressed());

        /// <summary>The toasts put on a page of the app, caught as they are added (a toast stays 3 s).</summary>
        private sealed class ToastWatch
        {
            /// <summary>
            /// A concurrent queue, because the handler adds to it on the main queue while the test
            /// thread reads Last.
            /// </summary>
            private readonly ConcurrentQueue<string> _seen = new ConcurrentQueue<string>();

            /// <summary>
            /// The handler is attached to whatever MainPage is current at construction. A toast
            /// added under a MainPage set later is not recorded.
            /// </summary>
            public ToastWatch()
            {
                Phone.MainQueue.Invoke(() => Phone.Screen.Application.MainPage.DescendantAdded += (sender, e) =>
                {
                    // Each toast is reduced to the texts of its Label descendants joined with "|".
                    // A toast with a single label gives just that text, which is why tests can
                    // compare Last directly with one label string such as Labels.ChangesSaved.
                    if (e.Element is ToastView toast)
                        _seen.Enqueue(string.Join("|", AppRun.Shown(toast).OfType<Label>().Select(l => l.Text)));
                });
            }

            /// <summary>
            /// Null when no toast has been seen since construction, so an equality check against a
            /// label then fails.
            /// </summary>
            public string Last => _seen.LastOrDefault();
        }

        /// <summary>
        /// Opens every profile row in turn and goes back each time. The profile view model is
        /// fetched again after each Back rather than reusing the first one.
        /// </summary>
        [Fact]
        public void MyProfileShowsTheUserAndEachRowOpensItsPage()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);

            // The names shown come from the seeded server account of the default user.
            Assert.Equal(("Anna", "Berg"), (profile.FirstName, profile.LastName));
            run.Tap(Row(profile, "ProfileNotifications").Command);
            run.Screen<NotificationSettingsViewModel>();
            Back(run);
            run.Tap(Row(run.Screen<MyProfileViewModel>(), "ProfileContacts").Command);
            run.Screen<ContactInformationViewModel>();
            Back(run);
            run.Tap(Row(run.Screen<MyProfileViewModel>(), "ProfileAddress").Command);
            run.Screen<ManageAddressViewModel>();
            Back(run);
            run.Tap(Row(run.Screen<MyProfileViewModel>(), "ProfileEmergency").Command);
            run.Screen<EmergencyContactInformationViewModel>();
            Back(run);
            run.Tap(Row(run.Screen<MyProfileViewModel>(), "ProfileSecurity").Command);
            run.Screen<SecuritySettingsViewModel>();
            Back(run);
            run.Screen<MyProfileViewModel>();
            // Any exception raised on the main queue during the round trips fails the test here.
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// Covers the country picker, refusal of a malformed e-mail, refusal of a phone number
        /// already used by another seeded user, and a final save that leads to phone verification.
        /// </summary>
        [Fact]
        public void ContactInformationWithAnotherCountryIsSavedAndAMalformedEmailIsRefused()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            run.Tap(Row(profile, "ProfileContacts").Command);
            var contacts = run.Screen<ContactInformationViewModel>();
            Assert.Equal("anna.berg@nordatia.com", contacts.EmailInputModel.Text);
            // The seeded phone belongs to the United States country before any change.
            Assert.Equal("United States", contacts.PhoneInputModel.Country.Name);

            run.Tap(contacts.PhoneInputModel.ChangeCountryCommand);
            var countries = run.Screen<CountrySelectionViewModel>();
            // The first group of the picker holds only the currently chosen country; the other
            // countries are searched across all groups below.
            Assert.Equal(new[] { "United States" }, countries.FilteredItemGroups[0].Select(c => c.Name));
            run.Do(() => countries.SelectedItem = countries.FilteredItemGroups.SelectMany(g => g).Single(c => c.Name == "Sweden"));
            run.Tap(countries.SaveCommand);
            // Assert.Same proves that saving the country returned to the same contacts page
            // instance, not a rebuilt one, so its edits survive.
            Assert.Same(contacts, run.Screen<ContactInformationViewModel>());
            Assert.Equal("Sweden", contacts.PhoneInputModel.Country.Name);

            run.Do(() =>
            {
                contacts.PhoneInputModel.Phone = "+46 70 123 45 67";
                // Has no "@", so the client-side check must refuse it before anything reaches the
                // server.
                contacts.EmailInputModel.Text = "anna.berg.nordatia.test";
                contacts.EmailConfirmationInputModel.Text = "anna.berg.nordatia.test";
            });
            run.Tap(contacts.SaveCommand);
            Assert.Equal(Labels.EmailInvalid, contacts.EmailInputModel.ErrorText);
            Assert.False(contacts.IsSaveEnabled);
            // The server e-mail is still the seeded one, so nothing was sent.
            Assert.Equal("anna.berg@nordatia.com", run.Server.State.Find("anna").Email);

            run.Do(() =>
            {
                contacts.EmailInputModel.Text = "anna@berg.com";
                contacts.EmailConfirmationInputModel.Text = "anna@berg.com";
            });
            Assert.True(contacts.IsSaveEnabled);
            run.Tap(contacts.SaveCommand);

            // maria's number: the server refuses it and the phone row says so.
            Assert.Equal(Labels.PhoneNumberInUseError, contacts.PhoneInputModel.PhoneInputViewModel.ErrorText);
            // This number is free, so this save is expected to get through.
            run.Do(() =>
            {
                contacts.PhoneInputModel.Phone = "+46 70 765 43 21";
                // Stepping through a different value makes the final assignment a real change of
                // the confirmation text.
                contacts.EmailConfirmationInputModel.Text = "anna@berg.co";
                contacts.EmailConfirmationInputModel.Text = "anna@berg.com";
                // leaving the field (its entry's Unfocused) validates it
                contacts.EmailConfirmationInputModel.Validate();
            });
            Assert.True(contacts.IsSaveEnabled);
            run.Tap(contacts.SaveCommand);

            // anna is told by text: the new phone is to be verified next.
            run.Screen<PhoneVerificationViewModel>();
            // Region "SE" follows from the Sweden country chosen earlier, saved together with the
            // new e-mail and phone.
            var anna = run.Server.State.Find("anna");
            Assert.Equal(("anna@berg.com", "+46 70 765 43 21", "SE"), (anna.Email, anna.Phone, anna.Region));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// Saving only a new e-mail must keep the seeded phone in its formatted form. A number one
        /// digit short must then be refused on the reopened page.
        /// </summary>
        [Fact]
        public void ContactInformationWithOnlyANewEmailIsSavedWithTheSeededPhoneAndAShortPhoneIsRefused()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            var toasts = new ToastWatch();
            run.Tap(Row(profile, "ProfileContacts").Command);
            var contacts = run.Screen<ContactInformationViewModel>();
            // The seeded phone is shown in the United States template format, and that same string
            // is what the server must still hold after the save.
            Assert.Equal("+1 (206) 555-0101", contacts.PhoneInputModel.Phone);

            run.Do(() =>
            {
                contacts.EmailInputModel.Text = "anna@berg.com";
                contacts.EmailConfirmationInputModel.Text = "anna@berg.com";
                // leaving the e-mail field validates it, and the phone with it
                contacts.EmailInputModel.Validate();
            });
            // No phone error after validation means the unchanged seeded number counts as valid.
            Assert.Null(contacts.PhoneInputModel.PhoneInputViewModel.ErrorText);
            Assert.True(contacts.IsSaveEnabled);
            run.Tap(contacts.SaveCommand);

            // A successful save leaves the contacts page for My profile, so the profile view model
            // is fetched again.
            profile = run.Screen<MyProfileViewModel>();
            Assert.Equal(Labels.ChangesSaved, toasts.Last);
            var anna = run.Server.State.Find("anna");
            Assert.Equal(("anna@berg.com", "+1 (206) 555-0101"), (anna.Email, anna.Phone));

            run.Tap(Row(profile, "ProfileContacts").Command);
            contacts = run.Screen<ContactInformationViewModel>();
            run.Do(() =>
            {
                // One digit fewer than the valid "+1 (206) 555-0101".
                contacts.PhoneInputModel.Phone = "+1 (206) 555-010";
                contacts.PhoneInputModel.PhoneInputViewModel.Validate();
            });
            Assert.Equal(Labels.PhoneInvalid, contacts.PhoneInputModel.PhoneInputViewModel.ErrorText);
            Assert.False(contacts.IsSaveEnabled);
        }

        /// <summary>
        /// Runs once for the contacts page and once for the emergency page. Each case makes one
        /// edit and then checks that the page asks before leaving and obeys the answer.
        /// </summary>
        [Theory]
        [InlineData("ProfileContacts")]
        [InlineData("ProfileEmergency")]
        public void LeavingWithUnsavedChangesAsksAndTheAnswerIsObeyed(string row)
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            run.Tap(Row(profile, row).Command);
            var page = run.Page;
            run.Do(() =>
            {
                // The contacts case flips the e-mail switch, which is a change that needs no valid
                // text. The emergency case edits the name.
                if (page.BindingContext is ContactInformationViewModel contacts)
                    contacts.EmailSwitchModel.IsToggled = !contacts.EmailSwitchModel.IsToggled;
                else
                    ((EmergencyContactInformationViewModel)page.BindingContext).NameModel.Text = "Karin Berg";
            });

            // The queued No answers the unsaved-changes question, so the page must stay in front.
            Phone.Screen.Replies.Enqueue(CommonLabels.No);
            run.Tap(((Common.ViewModels.BasePageViewModel)page.BindingContext).BackCommand);
            Assert.Equal(Labels.UnsavedChangesText, run.LastAlert.Message);
            Assert.Same(page, run.Page);

            // No reply is queued for this second back, and the page is expected to be left.
            run.Tap(((Common.ViewModels.BasePageViewModel)page.BindingContext).BackCommand);
            run.Screen<MyProfileViewModel>();
            // "Lars Berg" is the seeded emergency contact. For both rows it shows the edit was not
            // saved; in the contacts case the emergency data was never touched.
            Assert.Equal("Lars Berg", run.Server.State.Find("anna").Emergency.ContactName);
        }

        /// <summary>
        /// Replaces all three emergency fields, saves, and expects My profile with the saved toast
        /// and the new values on the server.
        /// </summary>
        [Fact]
        public void EmergencyContactIsSavedAndMyProfileSaysSo()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            var toasts = new ToastWatch();
            run.Tap(Row(profile, "ProfileEmergency").Command);
            var emergency = run.Screen<EmergencyContactInformationViewModel>();
            // The phone is held as plain digits, unlike the formatted numbers on the contacts
            // page.
            Assert.Equal(("Lars Berg", "Brother", "2065550199"), (emergency.NameModel.Text, emergency.RelationshipModel.Text, emergency.PhoneModel.Text));

            run.Do(() =>
            {
                emergency.NameModel.Text = "Karin Berg";
                emergency.RelationshipModel.Text = "Sister";
                emergency.PhoneModel.Text = "2065550177";
            });
            run.Tap(emergency.SaveCommand);

            run.Screen<MyProfileViewModel>();
            Assert.Equal(Labels.ChangesSaved, toasts.Last);
            var saved = run.Server.State.Find("anna").Emergency;
            Assert.Equal(("Karin Berg", "Sister", "2065550177"), (saved.ContactName, saved.Relationship, saved.Phone));
        }

        /// <summary>
        /// The address submit stays off until something changes. A new state enables it, an emptied
        /// city disables it again, and a filled city lets the request through.
        /// </summary>
        [Fact]
        public void AddressWithAnotherStateIsSubmittedAndAnEmptyCityIsRefused()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            var toasts = new ToastWatch();
            run.Tap(Row(profile, "ProfileAddress").Command);
            var address = run.Screen<ManageAddressViewModel>();
            Assert.Equal(("12 Pier Road", "Seattle", "Washington", "United States"),
                (address.Address1ItemViewModel.Text, address.CityItemViewModel.Text, address.StateItemViewModel.Text, address.CountryItemViewModel.Text));
            // Nothing has changed yet, so submitting is off.
            Assert.False(address.IsSubmitButtonEnabled);

            run.Tap(address.StateItemViewModel.ChangeOptionCommand);
            var states = run.Screen<StateViewModel>();
            // Undefined comes first, followed by the state names; the list must match exactly, in
            // this order.
            Assert.Equal(new[] { Labels.Undefined, "California", "New York", "Washington" }, states.Items.Cast<RegionItemViewModel>().Select(i => i.Model.Name));
            run.Do(() => states.SelectOption(states.Items.Cast<RegionItemViewModel>().Single(i => i.Model.Name == "New York")));
            run.Tap(states.DoneCommand);
            Assert.Same(address, run.Screen<ManageAddressViewModel>());
            Assert.Equal("New York", address.StateItemViewModel.Text);
            // Choosing a different state is enough on its own to enable submitting.
            Assert.True(address.IsSubmitButtonEnabled);

            run.Do(() =>
            {
                address.Address1ItemViewModel.Text = "7 Dock Street";
                address.CityItemViewModel.Text = "";
            });
            // The submit is tapped with an empty city; the refusal must come from the page,
            // because the server address is unchanged afterwards.
            run.Tap(address.SubmitCommand);
            Assert.Equal(CommonLabels.FieldRequiredError, address.CityItemViewModel.ErrorText);
            Assert.False(address.IsSubmitButtonEnabled);
            Assert.Equal("12 Pier Road", run.Server.State.Find("anna").Address.Address1);

            run.Do(() => address.CityItemViewModel.Text = "Brooklyn");
            run.Tap(address.SubmitCommand);

            run.Screen<MyProfileViewModel>();
            Assert.Equal(Labels.AddressRequestSuccess, toasts.Last);
            var saved = run.Server.State.Find("anna").Address;
            // The casts to long? make the expected tuple's element types match the nullable key
            // fields, so Assert.Equal compares like with like.
            Assert.Equal(("7 Dock Street", "Brooklyn", (long?)11, (long?)1), (saved.Address1, saved.CityName, saved.StatePk, saved.CountryPk));
        }

        /// <summary>
        /// Writes a 1600 x 1000 PNG filled with one colour and makes it available through the photo
        /// environment variable. It then picks it from the library, checks the 640 x 640 square
        /// that is shown and uploaded, tries the missing camera, and finally deletes the avatar.
        /// </summary>
        [Fact]
        public void PictureFromTheLibraryIsCroppedResizedAndUploadedThenDeleted()
        {
            // a landscape photo in the gallery
            var photo = Path.Combine(Path.GetTempPath(), "nordatia-photo-" + Guid.NewGuid().ToString("N") + ".png");
            // Because the fill is uniform, any crop of it has the same colour. The single-pixel
            // check later therefore tests that the colour survived cropping, resizing and
            // encoding, not where the crop was taken.
            using (var bitmap = new SKBitmap(1600, 1000))
            {
                bitmap.Erase(SKColors.SteelBlue);
                using var data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
                File.WriteAllBytes(photo, data.ToArray());
            }
            // The variable and the temporary file are both removed in finally, even when an
            // assertion fails.
            Environment.SetEnvironmentVariable("NORDATIA_PHOTO", photo);
            try
            {
                using var run = AppRun.Start();
                var profile = OpenProfile(run);
                var toasts = new ToastWatch();
                // The default user starts with no avatar, so Delete is not offered in the first
                // picker menu.
                Assert.Null(run.Server.State.Find("anna").Avatar);

                Phone.Screen.Replies.Enqueue(CommonLabels.MediaPickerLibraryMenuItem);
                run.Tap(profile.ChangePhotoCommand);
                // The exact button list is library, camera, cancel. There is no delete entry while
                // no avatar exists.
                Assert.Equal(new[] { CommonLabels.MediaPickerLibraryMenuItem, CommonLabels.MediaPickerCameraMenuItem, CommonLabels.Cancel }, run.LastAlert.Buttons);
                var picture = run.Screen<ProfilePictureViewModel>();
                // A landscape 1600 x 1000 source ends up as a 640 x 640 square.
                using (var shown = SKBitmap.Decode(picture.Image))
                    Assert.Equal((640, 640), (shown.Width, shown.Height));

                run.Tap(picture.SubmitCommand);
                run.Screen<MyProfileViewModel>();
                Assert.Equal(Labels.ChangesSaved, toasts.Last);
                // The server stores the avatar as base64, decoded here back into a bitmap. Pixel
                // (320, 320) is the centre of the 640 x 640 image.
                using (var uploaded = SKBitmap.Decode(Convert.FromBase64String(run.Server.State.Find("anna").Avatar)))
                    Assert.Equal((640, 640, (SKColor)SKColors.SteelBlue), (uploaded.Width, uploaded.Height, uploaded.GetPixel(320, 320)));

                // no camera on this phone
                Phone.Screen.Replies.Enqueue(CommonLabels.MediaPickerCameraMenuItem);
                run.Tap(profile.ChangePhotoCommand);
                // Picking the camera when there is none gives an error alert and leaves My profile
                // in front.
                Assert.Equal((CommonLabels.Error, CommonLabels.MediaPickerCameraNotAvailableError), (run.LastAlert.Title, run.LastAlert.Message));
                run.Screen<MyProfileViewModel>();

                // Delete is chosen only now, because an avatar now exists and the menu offers the
                // option.
                Phone.Screen.Replies.Enqueue(CommonLabels.MediaPickerDeleteMenuItem);
                run.Tap(profile.ChangePhotoCommand);
                Assert.Contains(CommonLabels.MediaPickerDeleteMenuItem, run.LastAlert.Buttons);
                Assert.Null(run.Server.State.Find("anna").Avatar);
                Assert.Empty(Phone.MainQueue.Errors);
            }
            finally
            {
                // Clears the variable so later tests in the same process do not pick up this
                // photo.
                Environment.SetEnvironmentVariable("NORDATIA_PHOTO", null);
                File.Delete(photo);
            }
        }

        /// <summary>
        /// Switches the login method to phone, shows that the real Save button follows the
        /// required-answer rule, changes question 1 and saves the lot.
        /// </summary>
        [Fact]
        public void SecurityQuestionAndLoginMethodAreChangedAndSaved()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            var toasts = new ToastWatch();
            run.Tap(Row(profile, "ProfileSecurity").Command);
            var security = run.Screen<SecuritySettingsViewModel>();
            Assert.Equal(("What was the name of your first pet?", "Rex", "In which city were you born?", "Oslo"),
                (security.Question1ViewModel.Text, security.Answer1ViewModel.Text, security.Question2ViewModel.Text, security.Answer2ViewModel.Text));
            Assert.Equal(LoginMethod.Email, security.LoginMethod);
            // Save is off until something changes.
            Assert.False(security.IsSaveButtonEnabled);

            // log in by phone: anna's number is hers alone
            run.Tap(security.LoginMethodViewModel.ChangeOptionCommand);
            var method = run.Screen<LoginMethodViewModel>();
            // Three methods, with only the first one, e-mail, checked at the start.
            Assert.Equal(new[] { true, false, false }, method.Methods.Select(m => m.IsChecked));
            Assert.Equal(("anna.berg@nordatia.com", "+1 (206) 555-0101"), (method.Methods[0].Value, method.Methods[1].Value));
            run.Do(() => method.SelectMethod(method.Methods[1]));
            run.Tap(method.SaveCommand);
            Assert.Same(security, run.Screen<SecuritySettingsViewModel>());
            Assert.Equal(LoginMethod.Phone, security.LoginMethod);

            // an emptied answer is required: the Save button goes off at once
            var save = Phone.MainQueue.Invoke(() => AppRun.Shown(Phone.Screen.CurrentPage).OfType<Button>().Single(b => b.Command == security.SaveCommand));
            run.Do(() =>
            {
                security.Answer2ViewModel.Text = "";
                security.Answer2ViewModel.Validate();
            });
            Assert.Equal(CommonLabels.FieldRequiredError, security.Answer2ViewModel.ErrorText);
            Assert.False(security.IsSaveButtonEnabled);
            Assert.False(Phone.MainQueue.Invoke(() => save.IsEnabled));
            // Only the text is restored, with no Validate call, and the button must still turn
            // back on.
            run.Do(() => security.Answer2ViewModel.Text = "Oslo");
            Assert.True(Phone.MainQueue.Invoke(() => save.IsEnabled));

            // another first question: its old answer goes and an answer is required
            run.Tap(security.Question1ViewModel.ChangeOptionCommand);
            // Picking another question clears its answer and flags it as required straight away.
            var questions = run.Screen<SecurityQuestionViewModel>();
            run.Do(() => questions.SelectOption(questions.Items.Cast<QuestionItemViewModel>().Single(q => q.Text == "What was your first job?")));
            run.Tap(questions.DoneCommand);
            Assert.Same(security, run.Screen<SecuritySettingsViewModel>());
            Assert.Equal(("What was your first job?", "", CommonLabels.FieldRequiredError),
                (security.Question1ViewModel.Text, security.Answer1ViewModel.Text, security.Answer1ViewModel.ErrorText));
            Assert.False(security.IsSaveButtonEnabled);
            run.Do(() =>
            {
                security.Answer1ViewModel.Text = "Barista";
                security.Answer1ViewModel.Validate();
            });
            Assert.True(security.IsSaveButtonEnabled);

            // Repeats the check just made before tapping Save.
            Assert.True(security.IsSaveButtonEnabled);
            run.Tap(security.SaveCommand);
            run.Screen<MyProfileViewModel>();
            Assert.Equal(Labels.ChangesSaved, toasts.Last);
            var anna = run.Server.State.Find("anna");
            // The saved record keeps the new first question with "Barista", the unchanged second
            // question with "Oslo", and the login method as the server string "PHONE_NUMBER".
            Assert.Equal((3L, "Barista", 2L, "Oslo", "PHONE_NUMBER"), (anna.Q1, anna.A1, anna.Q2, anna.A2, anna.LoginMethod));
        }

        /// <summary>
        /// Starts from a user whose phone is cleared on the server before login, so choosing text
        /// notifications has to ask for a number first.
        /// </summary>
        [Fact]
        public void PhonePageFromNotificationsSavesThePhoneForNotificationsOnly()
        {
            using var run = AppRun.Start();
            run.Server.State.Find("jonas").Phone = null;
            var profile = OpenProfile(run, "jonas", "Jonas-2026");
            run.Tap(Row(profile, "ProfileNotifications").Command);
            var notifications = run.Screen<NotificationSettingsViewModel>();

            // text messages need a phone number first
            var loginMethod = IoC.Container.Resolve<ProfileService>().GetLoginMethod();
            // The ChangedCommand argument is the NotificationMethod value cast to long, the same
            // type as SelectedButton.
            run.Tap(notifications.PreferredMethodViewModel.ChangedCommand, (long)NotificationMethod.Text);
            var phone = run.Screen<PhoneViewModel>();
            run.Do(() =>
            {
                phone.PhoneInputModel.Phone = "+1 (206) 555-0142";
                phone.PhoneConfirmationInputModel.Phone = "+1 (206) 555-0142";
            });
            run.Tap(phone.SaveCommand);

            // Saving the phone returns to the same notifications instance.
            Assert.Same(notifications, run.Screen<NotificationSettingsViewModel>());
            var jonas = run.Server.State.Find("jonas");
            // The server now holds the number, while the login method stays "EMAIL". A text code
            // was also sent for the new number.
            Assert.Equal(("+1 (206) 555-0142", "EMAIL"), (jonas.Phone, jonas.LoginMethod));
            Assert.NotNull(run.Server.State.LastSmsCode("jonas"));
            // the login method is the security page's business: not touched here
            Assert.Equal(loginMethod, IoC.Container.Resolve<ProfileService>().GetLoginMethod());
        }

        /// <summary>
        /// Checks the password checklist, refusal of a wrong current password, and that after the
        /// change only the new password logs in.
        /// </summary>
        [Fact]
        public void AWrongCurrentPasswordIsRefusedAndTheNewOneIsNeededAtTheNextLogin()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            var toasts = new ToastWatch();
            run.Tap(Row(profile, "ProfileSecurity").Command);
            var security = run.Screen<SecuritySettingsViewModel>();
            run.Tap(security.ChangePasswordViewModel.ChangeOptionCommand);
            var password = run.Screen<ChangePasswordViewModel>();

            // the checklist: no capital letter yet, so no confirmation
            run.Do(() => password.NewPasswordViewModel.Text = "kaffe-2027");
            // "kaffe-2027" meets length, lower case and number but has no capital, so the
            // confirmation field stays disabled.
            Assert.Equal((true, true, false, true, false), (password.LengthRequirementViewModel.Success, password.LowerCaseRequirementViewModel.Success,
                password.UpperCaseRequirementViewModel.Success, password.NumberRequirementViewModel.Success, password.ConfirmPasswordViewModel.IsEnabled));

            run.Do(() =>
            {
                password.CurrentPasswordViewModel.Text = "Anna-2025";
                password.NewPasswordViewModel.Text = "Kaffe-2027";
                password.ConfirmPasswordViewModel.Text = "Kaffe-2027";
            });
            Assert.True(password.IsSubmitButtonEnabled);
            run.Tap(password.SubmitCommand);
            // A refused current password is cleared and flagged, submitting goes off, and the
            // server keeps the old password.
            Assert.Equal(("", Labels.InvalidPassword), (password.CurrentPasswordViewModel.Text, password.CurrentPasswordViewModel.ErrorText));
            Assert.False(password.IsSubmitButtonEnabled);
            Assert.Equal("Anna-2026", run.Server.State.Find("anna").Password);

            run.Do(() => password.CurrentPasswordViewModel.Text = "Anna-2026");
            run.Tap(password.SubmitCommand);
            // A successful change returns to the same security settings instance with its success
            // toast.
            Assert.Same(security, run.Screen<SecuritySettingsViewModel>());
            Assert.Equal(Labels.PasswordUpdateSuccess, toasts.Last);
            Assert.Equal("Kaffe-2027", run.Server.State.Find("anna").Password);

            // Back first leaves security settings, so that the side menu with LogOutCommand can be
            // reached.
            Back(run);
            run.Tap(Menu().LogOutCommand);
            run.LogIn("anna", "Anna-2026");
            // The old password must fail on the login screen, with the error shown on the username
            // field.
            Assert.Equal(CommonLabels.IncorrectUsernameOrPasswordError, run.Screen<NordaTia.ViewModels.Login.LoginViewModel>().LoginFormViewModel.UsernameError);
            run.LogIn("anna", "Kaffe-2027");
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
        }

        /// <summary>
        /// Logs in with run.LogIn's defaults, so the menu must still ask for phone verification. A
        /// wrong code is rejected, then the texted code verifies the number.
        /// </summary>
        [Fact]
        public void PhoneIsVerifiedFromTheSideMenuWithTheTextedCodeAfterAWrongOne()
        {
            using var run = AppRun.Start();
            run.EnterServerAddress();
            run.LogIn();
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            Assert.True(Menu().IsVerificationNecessary);
            // The menu's verify item is labelled for the phone.
            Assert.Equal(Labels.VerifyPhone, Menu().VerifyItemText);

            run.Tap(Menu().VerifyCommand);
            Assert.Equal((Labels.Verification, Labels.VerificationPhoneRequest), (run.LastAlert.Title, run.LastAlert.Message));
            var verification = run.Screen<PhoneVerificationViewModel>();
            // The status names the number the code was sent to.
            Assert.Equal(string.Format(Labels.VerificationCodeSuccessSent, "+1 (206) 555-0101"), verification.TopStatusText);
            var code = run.Server.State.LastSmsCode("anna");
            Assert.NotNull(code);

            // This always picks a code different from the real one: a real "1234" gives "4321",
            // anything else gives "1234".
            run.Do(() => verification.Code = code == "1234" ? "4321" : "1234");
            Assert.True(verification.IsBottomButtonEnabled);
            run.Tap(verification.SaveCommand);
            Assert.Equal(Labels.InvalidCodeError, verification.Error);
            // After a wrong code the bottom button goes off, and the server still has the phone
            // unverified.
            Assert.False(verification.IsBottomButtonEnabled);
            Assert.False(run.Server.State.Find("anna").PhoneVerified);

            run.Do(() => verification.Code = code);
            run.Tap(verification.SaveCommand);
            Assert.True(verification.Success);
            Assert.Equal(string.Format(Labels.PhoneVerified, "+1 (206) 555-0101"), verification.TopStatusText);
            Assert.True(run.Server.State.Find("anna").PhoneVerified);

            // After success the same SaveCommand leaves the verification page for the schedule.
            run.Tap(verification.SaveCommand);
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            // The menu is polled for up to 5 s for the flag to clear, rather than checked once.
            Assert.True(Phone.MainQueue.WaitUntil(() => !Menu().IsVerificationNecessary, TimeSpan.FromSeconds(5)));
        }

        /// <summary>
        /// Asking from the side menu sends one more e-mail. Once the server marks the address
        /// verified, the menu's verify item must go.
        /// </summary>
        [Fact]
        public void EmailVerificationIsRequestedFromTheSideMenuAndTheLinkEndsIt()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run, "jonas", "Jonas-2026");
            var toasts = new ToastWatch();
            Assert.Equal(Labels.VerifyEmail, Menu().VerifyItemText);
            // The send count is read before the tap, so the check after it is +1 whatever the
            // seeded count is.
            var sent = run.Server.State.Find("jonas").EmailSends;

            run.Tap(Menu().VerifyCommand);
            Assert.Equal(Labels.VerificationEmailRequest, run.LastAlert.Message);
            Assert.Equal(Labels.VerificationRequested, toasts.Last);
            Assert.Equal(sent + 1, run.Server.State.Find("jonas").EmailSends);

            // The address is marked verified directly on the server, as following the link would
            // do.
            run.Server.State.VerifyEmail("jonas");
            // Opens a profile row and goes back, so the app passes through a navigation before the
            // menu is polled.
            run.Tap(Row(run.Screen<MyProfileViewModel>(), "ProfileContacts").Command);
            Back(run);
            run.Screen<MyProfileViewModel>();
            Assert.True(Phone.MainQueue.WaitUntil(() => !Menu().IsVerificationNecessary, TimeSpan.FromSeconds(5)));
        }

        /// <summary>
        /// Adds Wednesday to the notification days, rejects quiet hours that start and end at the
        /// same time, accepts an overnight range, and saves.
        /// </summary>
        [Fact]
        public void NotificationSettingsWithAnotherDayAndQuietHoursAreSaved()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run, "maria", "Maria-2026");
            var toasts = new ToastWatch();
            run.Tap(Row(profile, "ProfileNotifications").Command);
            var notifications = run.Screen<NotificationSettingsViewModel>();
            Assert.Equal((long)NotificationMethod.App, notifications.PreferredMethodViewModel.SelectedButton);
            // NotificationDays is read through the type, not the instance, so the value checked
            // here is state shared by every NotificationSettingsViewModel.
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Friday }, NotificationSettingsViewModel.NotificationDays);
            Assert.Equal((false, true), (notifications.DoNotDisturbViewModel.IsToggled, notifications.ReceiveNotificationViewModel.IsToggled));
            Assert.False(notifications.IsSaveButtonEnabled);

            run.Tap(notifications.NotidficationDaysViewModel.ChangeOptionCommand);
            var days = run.Screen<SelectDaysViewModel>();
            run.Tap(days.Items.Single(d => (DayOfWeek)d.Model == DayOfWeek.Wednesday).CheckCommand);
            run.Tap(days.SaveCommand);
            Assert.Same(notifications, run.Screen<NotificationSettingsViewModel>());
            // Wednesday lands between Monday and Friday, so the list is kept in weekday order, not
            // in the order of ticking.
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Wednesday, DayOfWeek.Friday }, NotificationSettingsViewModel.NotificationDays);

            // quiet hours from 23:00 to 23:00 are no hours at all
            run.Do(() => notifications.DoNotDisturbViewModel.IsToggled = true);
            SetTime(run, notifications.FromTimeViewModel, new TimeSpan(23, 0, 0));
            SetTime(run, notifications.ToTimeViewModel, new TimeSpan(23, 0, 0));
            Assert.Equal(Labels.InvalidTimeError, notifications.ToTimeViewModel.Error);
            Assert.False(notifications.IsSaveButtonEnabled);
            // 23:00 to 06:30 crosses midnight and is accepted.
            SetTime(run, notifications.ToTimeViewModel, new TimeSpan(6, 30, 0));
            Assert.True(notifications.IsSaveButtonEnabled);
            run.Tap(notifications.SaveCommand);

            run.Screen<MyProfileViewModel>();
            Assert.Equal(Labels.ChangesSaved, toasts.Last);
            var saved = run.Server.State.Find("maria").Notify;
            // Times are saved as "HH:mm" strings, and the preferred method as "APP".
            Assert.Equal((true, "23:00", "06:30", "APP"), (saved.DontDisturbEnabled, saved.From, saved.To, saved.PreferredMethod));
            // Days are saved as upper-case English day names, in the same weekday order.
            Assert.Equal(new[] { "MONDAY", "WEDNESDAY", "FRIDAY" }, saved.Days);
        }

        /// <summary>A time picked on the row's inline picker (the row's changed command ignores a second change within 300 ms).</summary>
        private static void SetTime(AppRun run, RowTimeViewModel row, TimeSpan time)
        {
            // 350 ms leaves a 50 ms margin over the 300 ms window, so each of the consecutive
            // SetTime calls counts as a separate change.
            Thread.Sleep(350);
            run.Do(() => row.Time = time);
        }

        /// <summary>
        /// Runs once for the country picker, once for the e-mail page and once for the phone page.
        /// Each case opens the page, relaunches the app and expects the same page type rebuilt in
        /// front.
        /// </summary>
        [Theory]
        [InlineData("country")]
        [InlineData("email")]
        [InlineData("phone")]
        public void ARelaunchRebuildsThePageInFront(string page)
        {
            using var run = AppRun.Start();
            var jonas = run.Server.State.Find("jonas");
            // The e-mail case clears the address; the country and phone cases clear the number.
            // This makes the notification method ask for the missing value.
            if (page == "email")
                jonas.Email = null;
            else
                jonas.Phone = null;
            var profile = OpenProfile(run, "jonas", "Jonas-2026");
            if (page == "country")
            {
                run.Tap(Row(profile, "ProfileContacts").Command);
                run.Tap(run.Screen<ContactInformationViewModel>().PhoneInputModel.ChangeCountryCommand);
                run.Screen<CountrySelectionViewModel>();
            }
            else
            {
                run.Tap(Row(profile, "ProfileNotifications").Command);
                // Email leads to the e-mail page and Text to the phone page, because that value is
                // missing.
                var method = page == "email" ? NotificationMethod.Email : NotificationMethod.Text;
                run.Tap(run.Screen<NotificationSettingsViewModel>().PreferredMethodViewModel.ChangedCommand, (long)method);
            }
            // Only the page type is remembered; the instance after the relaunch is a new one.
            var before = run.Page.GetType();

            run.Relaunch();

            // Waits up to 20 s. On failure, the message names the page type that is in front.
            Assert.True(Phone.MainQueue.WaitUntil(() => Phone.Screen.CurrentPage?.GetType() == before, TimeSpan.FromSeconds(20)), $"saw {run.Page.GetType().Name}");
            if (run.Page.BindingContext is CountrySelectionViewModel countries)
                Assert.Equal("United States", countries.SelectedItem?.Name);
            if (run.Page.BindingContext is PhoneViewModel phone)
                Assert.Equal(LoginMethod.Unknown, phone.ExpectedLoginMethod);
            if (run.Page.BindingContext is EmailViewModel email)
                Assert.False(email.IsNeedChangeLoginMethod);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// The default user has no e-mail and picks e-mail login. The e-mail page must refuse a
        /// malformed and mismatched pair, then an address taken on the server, and finally save a
        /// free one.
        /// </summary>
        [Fact]
        public void EmailLoginWithoutAnAddressAsksForOneOnTheEmailPage()
        {
            using var run = AppRun.Start();
            run.Server.State.Find("anna").Email = null;
            var profile = OpenProfile(run);
            run.Tap(Row(profile, "ProfileSecurity").Command);
            var security = run.Screen<SecuritySettingsViewModel>();
            run.Tap(security.LoginMethodViewModel.ChangeOptionCommand);
            var method = run.Screen<LoginMethodViewModel>();
            // The e-mail method is flagged as needing a value, and selecting it opens the e-mail
            // page instead of just ticking it.
            Assert.True(method.Methods[0].IsNeedFillValue);
            run.Do(() => method.SelectMethod(method.Methods[0]));
            var email = run.Screen<EmailViewModel>();

            run.Do(() =>
            {
                email.EmailInputModel.Text = "anna.berg.nordatia.com";
                email.EmailConfirmationInputModel.Text = "anna@berg.com";
            });
            run.Tap(email.SaveCommand);
            // The entry has no "@" and differs from the confirmation, so both fields get their own
            // error.
            Assert.Equal((Labels.EmailInvalid, Labels.EmailsDontMatch), (email.EmailInputModel.ErrorText, email.EmailConfirmationInputModel.ErrorText));

            // maria's address (one the page's check accepts) is hers
            run.Do(() =>
            {
                email.EmailInputModel.Text = "maria.holm@nordatia.com";
                email.EmailConfirmationInputModel.Text = "maria.holm@nordatia.com";
            });
            // The other user's address is set on the server only now, so the refusal comes from
            // the server's in-use check and not from the page.
            run.Server.State.Find("maria").Email = "maria.holm@nordatia.com";
            run.Tap(email.SaveCommand);
            Assert.Equal(Labels.EmailAlreadyInUse, email.EmailInputModel.ErrorText);
            // A server refusal also turns Save off until the text changes.
            Assert.False(email.IsSaveEnabled);

            run.Do(() =>
            {
                email.EmailInputModel.Text = "anna@berg.com";
                email.EmailConfirmationInputModel.Text = "anna@berg.com";
                email.EmailConfirmationInputModel.Validate();
            });
            Assert.True(email.IsSaveEnabled);
            run.Tap(email.SaveCommand);

            // past the login-method page, back on security settings
            Assert.Same(security, run.Screen<SecuritySettingsViewModel>());
            Assert.Equal(LoginMethod.Email, security.LoginMethod);
            // The new address is saved but not yet verified.
            Assert.Equal(("anna@berg.com", false), (run.Server.State.Find("anna").Email, run.Server.State.Find("anna").EmailVerified));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// The default user has no phone and picks phone login. A number already used by another
        /// user is refused, then a free one is saved and a verification toast follows.
        /// </summary>
        [Fact]
        public void PhoneLoginWithoutANumberAsksForOneOnThePhonePage()
        {
            using var run = AppRun.Start();
            run.Server.State.Find("anna").Phone = null;
            var profile = OpenProfile(run);
            var toasts = new ToastWatch();
            run.Tap(Row(profile, "ProfileSecurity").Command);
            var security = run.Screen<SecuritySettingsViewModel>();
            run.Tap(security.LoginMethodViewModel.ChangeOptionCommand);
            var method = run.Screen<LoginMethodViewModel>();
            // The phone method needs a value, so selecting it opens the phone page.
            Assert.True(method.Methods[1].IsNeedFillValue);
            run.Do(() => method.SelectMethod(method.Methods[1]));
            var phone = run.Screen<PhoneViewModel>();

            // maria's number (46701234567) in the US template
            run.Do(() =>
            {
                phone.PhoneInputModel.Phone = "+4 (670) 123-4567";
                phone.PhoneConfirmationInputModel.Phone = "+4 (670) 123-4567";
            });
            run.Tap(phone.SaveCommand);
            Assert.Equal(Labels.PhoneNumberInUseError, phone.PhoneInputModel.PhoneInputViewModel.ErrorText);
            // After the in-use error, Save stays off until the number changes.
            Assert.False(phone.IsSaveEnabled);

            run.Do(() =>
            {
                phone.PhoneInputModel.Phone = "+1 (206) 555-0142";
                phone.PhoneConfirmationInputModel.Phone = "+1 (206) 555-0142";
                // Validating the edited number clears the in-use error, so Save turns back on.
                phone.PhoneInputModel.PhoneInputViewModel.Validate();
            });
            Assert.True(phone.IsSaveEnabled);
            run.Tap(phone.SaveCommand);

            // past the login-method page, back on security settings, which asks to verify the number
            Assert.Same(security, run.Screen<SecuritySettingsViewModel>());
            Assert.Equal(LoginMethod.Phone, security.LoginMethod);
            Assert.Equal(Labels.VerifyNewPhone, toasts.Last);
            // The number is saved on the server in the formatted form typed.
            Assert.Equal("+1 (206) 555-0142", run.Server.State.Find("anna").Phone);
            Assert.Empty(Phone.MainQueue.Errors);
        }
    }
}

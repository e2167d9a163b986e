using System.Linq;
using NordaTia.StandIns;
using NordaTia.ViewModels.ContactInformation;
using NordaTia.ViewModels.EmergencyContactInformation;
using NordaTia.ViewModels.ManageAddress;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MyProfile;
using NordaTia.ViewModels.NotificationSettings;
using NordaTia.ViewModels.SecuritySettings;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.PhoneVerification;
using Xunit;
using CommonLabels = Common.Resources.Multilingual.CommonLabels;

namespace NordaTia.Tests
{
    public class ProfileJobTests
    {
        /// <summary>Logged in, then the side-menu header: My profile in front.</summary>
        private static MyProfileViewModel OpenProfile(AppRun run, string user = "anna", string password = "Anna-2026")
        {
            run.EnterServerAddress();
            run.LogIn(user, password);
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            run.Tap(Menu().HeaderCommand);
            return run.Screen<MyProfileViewModel>();
        }

        private static MasterPageViewModel Menu() =>
            Phone.Screen.ShownPages.Select(p => p.BindingContext).OfType<MasterPageViewModel>().Single();

        private static OptionItemViewModel Row(MyProfileViewModel profile, string name) =>
            profile.OptionItems.Single(o => o.OptionName == name);

        private static void Back(AppRun run) => run.Do(() => Phone.Screen.CurrentPage.SendBackButtonPressed());

        [Fact]
        public void MyProfileShowsTheUserAndEachRowOpensItsPage()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);

            Assert.Equal("Anna", profile.FirstName);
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
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void ContactInformationWithAnotherCountryIsSavedAndAMalformedEmailIsRefused()
        {
            using var run = AppRun.Start();
            var profile = OpenProfile(run);
            run.Tap(Row(profile, "ProfileContacts").Command);
            var contacts = run.Screen<ContactInformationViewModel>();
            Assert.Equal("anna.berg@nordatia.test", contacts.EmailInputModel.Text);
            Assert.Equal("United States", contacts.PhoneInputModel.Country.Name);

            run.Tap(contacts.PhoneInputModel.ChangeCountryCommand);
            var countries = run.Screen<CountrySelectionViewModel>();
            Assert.Equal(new[] { "United States" }, countries.FilteredItemGroups[0].Select(c => c.Name));
            run.Do(() => countries.SelectedItem = countries.FilteredItemGroups.SelectMany(g => g).Single(c => c.Name == "Sweden"));
            run.Tap(countries.SaveCommand);
            Assert.Same(contacts, run.Screen<ContactInformationViewModel>());
            Assert.Equal("Sweden", contacts.PhoneInputModel.Country.Name);

            run.Do(() =>
            {
                contacts.PhoneInputModel.Phone = "+46 70 123 45 67";
                contacts.EmailInputModel.Text = "anna.berg.nordatia.test";
                contacts.EmailConfirmationInputModel.Text = "anna.berg.nordatia.test";
            });
            run.Tap(contacts.SaveCommand);
            Assert.Equal(Labels.EmailInvalid, contacts.EmailInputModel.ErrorText);
            Assert.False(contacts.IsSaveEnabled);
            Assert.Equal("anna.berg@nordatia.test", run.Server.State.Find("anna").Email);

            run.Do(() =>
            {
                contacts.EmailInputModel.Text = "anna@berg.com";
                contacts.EmailConfirmationInputModel.Text = "anna@berg.com";
            });
            Assert.True(contacts.IsSaveEnabled);
            run.Tap(contacts.SaveCommand);

            // maria's number: the server refuses it and the phone row says so.
            Assert.Equal(Labels.PhoneNumberInUseError, contacts.PhoneInputModel.PhoneInputViewModel.ErrorText);
            run.Do(() =>
            {
                contacts.PhoneInputModel.Phone = "+46 70 765 43 21";
                contacts.EmailConfirmationInputModel.Text = "anna@berg.co";
                contacts.EmailConfirmationInputModel.Text = "anna@berg.com";
                // leaving the field (its entry's Unfocused) validates it
                contacts.EmailConfirmationInputModel.Validate();
            });
            Assert.True(contacts.IsSaveEnabled);
            run.Tap(contacts.SaveCommand);

            // anna is told by text: the new phone is to be verified next.
            run.Screen<PhoneVerificationViewModel>();
            var anna = run.Server.State.Find("anna");
            Assert.Equal(("anna@berg.com", "+46 70 765 43 21", "SE"), (anna.Email, anna.Phone, anna.Region));
            Assert.Empty(Phone.MainQueue.Errors);
        }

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
                if (page.BindingContext is ContactInformationViewModel contacts)
                    contacts.EmailSwitchModel.IsToggled = !contacts.EmailSwitchModel.IsToggled;
                else
                    ((EmergencyContactInformationViewModel)page.BindingContext).NameModel.Text = "Karin Berg";
            });

            Phone.Screen.Replies.Enqueue(CommonLabels.No);
            run.Tap(((Common.ViewModels.BasePageViewModel)page.BindingContext).BackCommand);
            Assert.Equal(Labels.UnsavedChangesText, run.LastAlert.Message);
            Assert.Same(page, run.Page);

            run.Tap(((Common.ViewModels.BasePageViewModel)page.BindingContext).BackCommand);
            run.Screen<MyProfileViewModel>();
            Assert.Equal("Lars Berg", run.Server.State.Find("anna").Emergency.ContactName);
        }
    }
}

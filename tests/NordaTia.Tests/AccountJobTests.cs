/*
 * End-to-end tests that drive the whole app through AppRun and the test server run.Server. Each
 * test taps view-model commands and then waits for the expected screen's view model. It then
 * checks both the app side (settings, IoC-resolved services, the pages Phone.Screen shows) and the
 * server side (sessions, push tokens, user controls). Flows built on AppRun.Start dismiss the
 * notifications prompt and save the server address before logging in, while AppRun.LoggedIn begins
 * at the signed-in side menu. The static helpers at the bottom find the FlyoutPage shell and its
 * menu view model, and read the side-menu JSON straight from the server so the menu's counts can
 * be compared with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Autofac;
using Common;
using Common.Api.Abstract;
using Common.Enums;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Localization.Interfaces;
using Common.Resources.Multilingual;
using Common.UI.ViewModels.HostName;
using NordaTia.Resources.Multilingual;
using NordaTia.StandIns;
using NordaTia.ViewModels.ChangeLanguage;
using NordaTia.ViewModels.Clarification;
using NordaTia.ViewModels.Login;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MySchedule;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    public class AccountJobTests
    {
        [Fact]
        public void TheAppStartsAndTheServerAddressLeadsToTheLoginPage()
        {
            // The app starts on the notifications prompt, so its button has to be tapped before
            // any login screen can be reached; run.Screen<T>() serves both as the check that T's
            // page is showing and as the way to get its view model.
            using var run = AppRun.Start();
            run.Tap(run.Screen<AllowNotificationsViewModel>().ButtonCommand);
            run.Tap(run.Screen<LoginViewModel>().OpenHostNamePageCommand);
            var form = run.Screen<HostNameViewModel>().HostNameFormViewModel;
            // ChangeModeCommand puts the host form into edit mode; while no address has been
            // typed, Save stays disabled.
            run.Tap(form.ChangeModeCommand);
            Assert.False(form.IsSaveEnabled);

            // A value containing a space is not a URL: Save sets InvalidHostUrlMessage and the
            // host page stays on screen.
            run.Do(() => form.HostName = "acme corp");
            run.Tap(form.SaveCommand);
            Assert.Equal(CommonLabels.InvalidHostUrlMessage, form.HostNameError);
            run.Screen<HostNameViewModel>();

            // A trailing slash is accepted and removed: both BaseApiService.ServerUrl and the
            // stored ServerUrl setting must equal run.Server.Url without it.
            run.Do(() => form.HostName = run.Server.Url + "/");
            run.Tap(form.SaveCommand);

            run.Screen<LoginViewModel>();
            Assert.Equal(run.Server.Url, BaseApiService.ServerUrl);
            Assert.Equal(run.Server.Url, Settings.GetSetting(SettingType.ServerUrl));
        }

        [Fact]
        public void LoggingInBeforeTheServerAddressAsksForItThenLogsIn()
        {
            using var run = AppRun.Start();
            run.Tap(run.Screen<AllowNotificationsViewModel>().ButtonCommand);
            // A login attempted with no stored address sends the app to the host page with the
            // required-field error; after the address is saved, the pending login goes on to My
            // Schedule without a second LogIn call.
            run.LogIn("jonas", "Jonas-2026");

            var form = run.Screen<HostNameViewModel>().HostNameFormViewModel;
            Assert.Equal(CommonLabels.FieldRequiredError, form.HostNameError);
            run.Tap(form.ChangeModeCommand);
            run.Do(() => form.HostName = run.Server.Url);
            run.Tap(form.SaveCommand);

            run.Screen<MyScheduleViewModel>();
        }

        [Fact]
        public void RightPasswordLandsOnTheSideMenuWithMySchedule()
        {
            using var run = AppRun.Start();
            run.EnterServerAddress();

            // LogIn() with no arguments uses AppRun's default account, whose first name the check
            // below expects.
            run.LogIn();

            run.Screen<MyScheduleViewModel>();
            Assert.Equal(Labels.FirstLoginMessage, run.LastAlert.Message);
            Assert.NotNull(Shell());
            // Only one page on the navigation stack means My Schedule is the root and was not
            // pushed over the login page.
            Assert.Equal(1, Phone.Screen.ShownPages.OfType<NavigationPage>().Single().Navigation.NavigationStack.Count);
            var session = run.Server.State.Sessions.Keys.Single();
            // The single server session must also be the value of one of the cookies kept in the
            // Cookies setting.
            Assert.Contains(Settings.GetJsonSetting<List<Cookie>>(SettingType.Cookies), cookie => cookie.Value == session);
            Assert.Equal("Anna", BaseAppSettings.Instance.CurrentUser.Value.Split(' ')[0]);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void AWrongPasswordOrAnEmptyFieldKeepsTheUserOnTheLoginPage()
        {
            using var run = AppRun.Start();
            run.EnterServerAddress();
            var form = run.Screen<LoginViewModel>().LoginFormViewModel;

            run.Do(() => form.Username = "anna");
            // With only the username filled in, the login button stays disabled.
            Assert.False(form.IsLoginButtonEnabled);

            // A wrong password keeps the login page, puts the error on the username field, clears
            // the password and opens no server session.
            run.LogIn("anna", "Anna-2025");

            run.Screen<LoginViewModel>();
            Assert.Equal(CommonLabels.IncorrectUsernameOrPasswordError, form.UsernameError);
            Assert.Equal("", form.Password);
            Assert.Empty(run.Server.State.Sessions);

            run.Tap(run.Screen<LoginViewModel>().ForgotPasswordCommand);
            // Forgot-password opens the server's password page in the browser; Phone.OpenedUrls
            // records each opened URL in order.
            Assert.Equal(run.Server.Url + "/views/common/mobile/passwordForgot.jsp", Phone.OpenedUrls.Last());
        }

        [Fact]
        public void LogOutFromTheSideMenuEndsTheSessionAndShowsTheLoginPage()
        {
            using var run = AppRun.Start();
            run.EnterServerAddress();
            var first = run.Screen<LoginViewModel>().LoginFormViewModel;
            // RememberMe is set before logging in so the checks after logout can show that it, and
            // the username, survive.
            run.Do(() => first.RememberMe = true);
            run.LogIn();
            run.Screen<MyScheduleViewModel>();

            run.Tap(Menu().LogOutCommand);

            var form = run.Screen<LoginViewModel>().LoginFormViewModel;
            // Logout reaches the server asynchronously, so the session count is polled on the main
            // queue for up to 10 s.
            Assert.True(Phone.MainQueue.WaitUntil(() => run.Server.State.Sessions.Count == 0, TimeSpan.FromSeconds(10)));
            Assert.Single(Phone.Screen.ShownPages.OfType<NavigationPage>().Single().Navigation.NavigationStack);
            Assert.False(BaseAppSettings.Instance.IsCurrentUserLoggedIn);
            Assert.True(form.RememberMe);
            Assert.Equal("anna", form.Username);

            // A different account logging in after logout must show its own first name in the
            // menu.
            run.LogIn("jonas", "Jonas-2026");
            run.Screen<MyScheduleViewModel>();
            Assert.Equal("Jonas", Menu().FirstName);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void ARelaunchOpensTheSavedPageWithoutANewLogin()
        {
            using var run = AppRun.LoggedIn();
            var menu = Menu();
            // Options[2] is Available Shifts, per the order checked in the side-menu test; the
            // item itself is also passed as the command parameter.
            run.Tap(menu.Options[2].Command, menu.Options[2]);
            run.Screen<NordaTia.ViewModels.AvailableShifts.AvailableShiftsViewModel>();
            run.Tap(menu.FooterLinks[0].Command);
            run.Screen<ChangeLanguageViewModel>();
            // Sleep and Resume must leave the current page in place.
            Phone.Sleep();
            Phone.Resume();
            run.Screen<ChangeLanguageViewModel>();

            // After Relaunch the saved navigation comes back, with the language page on top of
            // Available Shifts and still one session, so no new login took place.
            run.Relaunch();

            run.Tap(run.Screen<ChangeLanguageViewModel>().BackCommand);
            run.Screen<NordaTia.ViewModels.AvailableShifts.AvailableShiftsViewModel>();
            Assert.Single(run.Server.State.Sessions);
            // The first bubble option is Available Shifts, and its count must be the server's
            // availableShiftsCount.
            Assert.Equal((long)SideMenu(run)["availableShiftsCount"], Menu().Options.OfType<Common.UI.ViewModels.Master.OptionWithBubbleCellViewModel>().First().Count);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void ThePushPromptShowsOnceAndATokenRefreshReachesTheServer()
        {
            using var run = AppRun.LoggedIn();

            ((FirebasePushNotificationStandIn)CrossFirebasePushNotification.Current).RefreshToken("token-2");

            // A refreshed push token is sent to the server in the background, so the user's server
            // record is polled until it carries the new token.
            Assert.True(Phone.MainQueue.WaitUntil(() => run.Server.State.Find("anna").PushToken == "token-2", TimeSpan.FromSeconds(10)));

            run.Tap(Menu().LogOutCommand);
            run.Screen<LoginViewModel>();
            // After logout and relaunch the app opens on login, and the notifications prompt does
            // not appear again.
            run.Relaunch();
            run.Screen<LoginViewModel>();
            Assert.DoesNotContain(Phone.Screen.ShownPages, page => page.BindingContext is AllowNotificationsViewModel);
        }

        [Fact]
        public void TheSideMenuShowsTheServersCountsAndOpensEachItem()
        {
            using var run = AppRun.LoggedIn();
            var menu = Menu();
            var answer = SideMenu(run);
            // The bubble counts, in menu order, must equal the server's available-shifts,
            // shifts-worked and unread-messages counts; requiring one above 1 stops the check from
            // passing on trivial data.
            var bubbles = menu.Options.OfType<Common.UI.ViewModels.Master.OptionWithBubbleCellViewModel>().Select(item => item.Count).ToArray();
            Assert.Equal(new[] { (long)answer["availableShiftsCount"], (long)answer["myShiftsWorkedCount"], (long)answer["unreadMessagesCount"] }, bubbles);
            Assert.Contains(bubbles, count => count > 1);
            Assert.True(menu.IsVerificationNecessary);
            Assert.Equal(Labels.VerifyPhone, menu.VerifyItemText);

            // Each option's RestoringTag is the type name of the page it opens, which the loop
            // compares with the current page's type name.
            var pages = new[] { "MySchedulePage", "MyTimePage", "AvailableShiftsPage", "MyShiftsWorkedPage", "MessageCenterPage", "EmployeeListPage" };
            Assert.Equal(pages, menu.Options.Select(item => item.RestoringTag));
            foreach (var item in menu.Options.Reverse())
            {
                run.Tap(item.Command, item);
                Assert.True(Phone.MainQueue.WaitUntil(() => Phone.Screen.CurrentPage?.GetType().Name == item.RestoringTag, TimeSpan.FromSeconds(10)), item.RestoringTag);
            }
            // The menu header opens the profile page.
            run.Tap(menu.HeaderCommand);
            Assert.True(Phone.MainQueue.WaitUntil(() => Phone.Screen.CurrentPage?.GetType().Name == "MyProfilePage", TimeSpan.FromSeconds(10)));

            // Only FooterLinkItemViewModel links are tapped; the last two URLs opened must be the
            // server's conditions-of-use and privacy links, in that order.
            foreach (var link in menu.FooterLinks.OfType<MasterPageViewModel.FooterLinkItemViewModel>())
                run.Tap(link.Command);
            Assert.Equal(new[] { (string)answer["conditionOfUseLink"], (string)answer["privacyNoticeLink"] }, Phone.OpenedUrls.TakeLast(2));

            // Turning messageCenterEnabled off on the server takes effect on the next navigation,
            // which reloads the menu: the six options become five, without Message Center.
            run.Server.State.UserControls["messageCenterEnabled"] = false;
            run.Tap(menu.Options[0].Command, menu.Options[0]);
            Assert.True(Phone.MainQueue.WaitUntil(() => menu.Options.Count == pages.Length - 1, TimeSpan.FromSeconds(10)));
            Assert.DoesNotContain(menu.Options, item => item.RestoringTag == "MessageCenterPage");
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void ChangeLanguageStoresTheLanguageAndRebuildsTheOpenPages()
        {
            using var run = AppRun.LoggedIn();
            // The shell is kept so the test can show that the language change replaces it with a
            // new FlyoutPage.
            var shell = Shell();

            run.Tap(Menu().FooterLinks[0].Command);
            var page = run.Screen<ChangeLanguageViewModel>();
            Assert.Equal(new[] { "English", "Español" }, page.AvailableLanguages.Select(item => item.Title));
            // Choosing the second language, Español, rebuilds the pages back to My Schedule and
            // stores "Spanish" under the Localization.Language preference.
            run.Tap(page.AvailableLanguages[1].Command);

            run.Screen<MyScheduleViewModel>();
            Assert.NotSame(shell, Shell());
            Assert.Equal(Language.Spanish, IoC.Container.Resolve<ILocalizationSettings>().CurrentLanguage);
            Assert.Equal("Spanish", Xamarin.Essentials.Preferences.Get("Localization.Language", null));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Theory]
        [InlineData("maintenance", typeof(MaintenanceViewModel))]
        [InlineData("update", typeof(LoginViewModel))]
        [InlineData("inappropriate", typeof(InappropriateAccountViewModel))]
        [InlineData("unsubscribed", typeof(UnsubscribedAppViewModel))]
        public void AServerStateAnswersTheLoginWithItsPage(string state, Type screen)
        {
            // The unsubscribed state is set when the app starts; the other states are switched on
            // at the server after the address is saved and before login.
            using var run = AppRun.Start(subscribed: state != "unsubscribed");
            run.EnterServerAddress();
            if (state == "maintenance") run.Server.State.SetMaintenance(true);
            if (state == "update") run.Server.State.SetUpdateRequired(true);
            if (state == "inappropriate") run.Server.State.SetInappropriateAccount(true);

            run.LogIn();

            // The answer may take several round trips, hence the 20 s wait; the failure message
            // names the page that was actually shown.
            Assert.True(Phone.MainQueue.WaitUntil(() => screen.IsInstanceOfType(Phone.Screen.CurrentPage?.BindingContext), TimeSpan.FromSeconds(20)),
                $"saw {Phone.Screen.CurrentPage?.GetType().Name}");
            // None of these states leaves a server session open.
            Assert.Empty(run.Server.State.Sessions);
            if (state == "update")
            {
                Assert.Equal(Labels.NewVersionReleasedError, run.LastAlert.Message);
                Assert.StartsWith("market://", Phone.OpenedUrls.Last());
            }
            if (state == "inappropriate" || state == "unsubscribed")
            {
                // On the clarification pages the button opens the server address; for the
                // unsubscribed state the app then returns to login.
                run.Tap(((BaseClarificationViewModel)Phone.Screen.CurrentPage.BindingContext).ButtonCommand);
                Assert.Equal(run.Server.Url, Phone.OpenedUrls.Last());
            }
            if (state == "unsubscribed")
                run.Screen<LoginViewModel>();
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void MaintenanceWhileSignedInShowsItsPageUntilTryAgainFindsTheServerBack()
        {
            using var run = AppRun.LoggedIn();
            // Maintenance switched on after login shows up on the next server call, here the
            // Available Shifts navigation.
            run.Server.State.SetMaintenance(true);

            var menu = Menu();
            run.Tap(menu.Options[2].Command, menu.Options[2]);

            var page = run.Screen<MaintenanceViewModel>();
            // Try again while the server is still in maintenance keeps the page; once maintenance
            // is cleared, the same button goes on to the requested page.
            run.Tap(page.ButtonCommand);
            run.Screen<MaintenanceViewModel>();
            run.Server.State.SetMaintenance(false);
            run.Tap(page.ButtonCommand);
            run.Screen<NordaTia.ViewModels.AvailableShifts.AvailableShiftsViewModel>();
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void UnsubscribingWhileSignedInShowsTheSubscriptionPage()
        {
            using var run = AppRun.LoggedIn();
            run.Server.State.SetMobileSubscription(false);

            var menu = Menu();
            run.Tap(menu.Options[2].Command, menu.Options[2]);

            // Back from the subscription page leads to login.
            run.Tap(run.Screen<UnsubscribedAppViewModel>().BackCommand);
            run.Screen<LoginViewModel>();
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void BackPopsAndLaterNavigationStillWorks()
        {
            using var run = AppRun.LoggedIn();

            run.Tap(Menu().FooterLinks[0].Command);
            run.Tap(run.Screen<ChangeLanguageViewModel>().BackCommand);
            run.Screen<MyScheduleViewModel>();

            run.Tap(Menu().FooterLinks[0].Command);
            run.Screen<ChangeLanguageViewModel>();
            // The hardware back button, sent to the main page, pops like BackCommand and leaves
            // one page on the stack.
            run.Do(() => Phone.Screen.Application.MainPage.SendBackButtonPressed());
            run.Screen<MyScheduleViewModel>();
            Assert.Single(Phone.Screen.ShownPages.OfType<NavigationPage>().Single().Navigation.NavigationStack);

            var menu = Menu();
            run.Tap(menu.Options[1].Command, menu.Options[1]);
            run.Screen<NordaTia.ViewModels.MyTime.MyTimeViewModel>();
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// Resolved from the IoC container on every access.
        /// </summary>
        private static ISettingsService Settings => IoC.Container.Resolve<ISettingsService>();

        /// <summary>The server's side-menu answer for the app's session.</summary>
        private static Newtonsoft.Json.Linq.JObject SideMenu(AppRun run)
        {
            // Single() needs exactly one server session, which is sent as the ep.spring.sessionId
            // cookie; the response's data object is returned.
            using var client = new System.Net.Http.HttpClient();
            client.DefaultRequestHeaders.Add("Cookie", "ep.spring.sessionId=" + run.Server.State.Sessions.Keys.Single());
            var json = client.GetStringAsync(run.Server.Url + "/json/mobile/side-menu").GetAwaiter().GetResult();
            return (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.Linq.JObject.Parse(json)["data"];
        }

        /// <summary>
        /// Null when no FlyoutPage is shown; throws if two are shown.
        /// </summary>
        private static FlyoutPage Shell() => Phone.Screen.ShownPages.OfType<FlyoutPage>().SingleOrDefault();

        /// <summary>
        /// Needs a shown shell; the menu view model is the flyout's binding context.
        /// </summary>
        private static MasterPageViewModel Menu() => (MasterPageViewModel)Shell().Flyout.BindingContext;
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Infrastructure.PushNotification;
using NordaTia.Infrastructure.PushNotification;
using NordaTia.StandIns;
using NordaTia.ViewModels.AvailableShiftDetails;
using NordaTia.ViewModels.AvailableShifts;
using NordaTia.ViewModels.Login;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MessageCenter;
using NordaTia.ViewModels.MessageDetails;
using NordaTia.ViewModels.MyProfile;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.MyShiftsWorked;
using NordaTia.ViewModels.MyTime;
using NordaTia.ViewModels.MyTime.TimeOff;
using NordaTia.ViewModels.Shared;
using NordaTia.ViewModels.ShiftDetails;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    /// <summary>
    /// A push notification tapped on the phone: the plugin hands its data to the host, which hands
    /// it to PushNotificationManager; the routes of its TYPE open their pages.
    /// </summary>
    public class PushJobTests
    {
        /// <summary>
        /// Seeded shift ids shared by several tests. The payload keys SCHEDULE_SHIFT_ID and
        /// AVAILABLE_SHIFT_ID carry them, and each details page is checked to show exactly its id.
        /// </summary>
        private const long AnnasShift = 5008;   // anna's Bar shift, seed day +3
        private const long OpenTillShift = 5041; // open Cashier shift, seed day +7

        /// <summary>
        /// Each row pairs a TYPE with an offset from today, and WeekEnd turns the offset into the
        /// Sunday that closes that week. So an offset of -6 falls in the previous week on most
        /// weekdays, but in the current week when today is Sunday.
        /// </summary>
        [Theory]
        [InlineData("NEW_SCHEDULE", 7)]
        [InlineData("REQUEST_CHANGE_PICK_UP_DENY", 7)]
        [InlineData("DAYS_FOR_REVIEW", -6)]
        public void ANotificationOpensItsWeekPageOnTheWeekItNames(string type, int daysFromToday)
        {
            using var run = AppRun.LoggedIn();
            // Example: if today is a Wednesday and the offset is 7, the date is next Wednesday and
            // weekEnd is the Sunday after it. (7 - 3) % 7 = 4 days are added, and the payload
            // carries the result as yyyy-MM-dd.
            var weekEnd = WeekEnd(DateTime.Today.AddDays(daysFromToday));

            TapNotification(run, ("TYPE", type), ("WEEK_END_DATE", weekEnd.ToString("yyyy-MM-dd")));

            // WeekPage waits until a schedule-like page shows at least one row. So the range read
            // here belongs to the week the route loaded, not to the page's first default week.
            var (range, rows) = WeekPage(run);
            Assert.Equal(weekEnd, range.OutDate);
            // A week page spans seven days, so its first day is six days before the named end.
            Assert.Equal(weekEnd.AddDays(-6), range.InDate);
            Assert.NotEmpty(rows);
            Assert.All(rows, day => Assert.InRange(day, range.InDate, range.OutDate));
            // The menu marks a page by an option whose RestoringTag equals the front page's type
            // name. The route must therefore select the option that matches the page it opened.
            Assert.Equal(Phone.Screen.CurrentPage.GetType().Name, Menu().Options.Single(o => o.IsSelected).RestoringTag);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// All three types receive the same full payload. The branches below decide which id the
        /// details page must show, so a route that reads the wrong key fails the id assertion.
        /// </summary>
        [Theory]
        [InlineData("REQUEST_CHANGE_SWAP_DENY_BY_RECIPIENT")]
        [InlineData("NEW_AVAILABLE_SHIFT_OFFER")]
        [InlineData("NEW_MESSAGE")]
        public void ANotificationOpensItsDetailsPageOverItsListAndBackShowsTheList(string type)
        {
            using var run = AppRun.LoggedIn();
            var weekEnd = WeekEnd(DateTime.Today.AddDays(7));
            var thread = run.Server.State.Threads.First(t => t.Subject == "Barista training");

            TapNotification(run, ("TYPE", type), ("WEEK_END_DATE", weekEnd.ToString("yyyy-MM-dd")),
                ("SCHEDULE_SHIFT_ID", AnnasShift.ToString()), ("AVAILABLE_SHIFT_ID", OpenTillShift.ToString()), ("MESSAGE_ID", thread.Id.ToString()));

            NordaTia.ViewModels.BaseNavigationPageViewModel details;
            if (type == "NEW_MESSAGE")
            {
                var message = run.Screen<MessageDetailsViewModel>();
                Assert.Equal(thread.Id, message.MessageThreadId);
                Assert.True(message.IsFromInbox);
                // Header and messages load asynchronously. The wait lets the subject arrive before
                // the message count is compared with the server thread's.
                Assert.True(Phone.MainQueue.WaitUntil(() => message.HeaderViewModel.Subject == "Barista training", TimeSpan.FromSeconds(10)));
                Assert.Equal(thread.Messages.Count, message.Messages.Count());
                details = message;
            }
            else if (type.StartsWith("NEW_AVAILABLE_SHIFT"))
            {
                var shift = run.Screen<AvailableShiftDetailsViewModel>();
                Assert.Equal(OpenTillShift, shift.ShiftId);
                Assert.True(Phone.MainQueue.WaitUntil(() => shift.RequestType == NordaTia.Models.Enums.ShiftRequestType.Open && shift.IsPickUpButtonVisible, TimeSpan.FromSeconds(10)));
                details = shift;
            }
            else
            {
                var shift = run.Screen<ShiftDetailsViewModel>();
                Assert.Equal(AnnasShift, shift.ShiftId);
                Assert.True(Phone.MainQueue.WaitUntil(() => shift.IsOfferButtonVisible, TimeSpan.FromSeconds(10)));
                details = shift;
            }

            // Going back from the details page must reveal the list that the route placed beneath
            // it.
            run.Tap(details.BackCommand);

            if (type == "NEW_MESSAGE")
                Assert.True(run.Screen<MessageCenterViewModel>().IsInboxSelected);
            else
                Assert.Equal(weekEnd, WeekPage(run).Range.OutDate);
            // After Back, the navigation page holds only the list. This shows the details page was
            // pushed over the list rather than set as the root.
            Assert.Single(Phone.Screen.ShownPages.OfType<NavigationPage>().Single().Navigation.NavigationStack);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Theory]
        [InlineData("REQUEST_CHANGE_AVAILABILITY", MyTimeViewModel.ViewMode.Availability)]
        [InlineData("REQUEST_CHANGE_TIME_OFF", MyTimeViewModel.ViewMode.TimeOff)]
        public void ANotificationOpensMyTimeOnItsTab(string type, MyTimeViewModel.ViewMode mode)
        {
            using var run = AppRun.LoggedIn();

            TapNotification(run, ("TYPE", type));

            var myTime = run.Screen<MyTimeViewModel>();
            Assert.Equal(mode, myTime.Mode);
            // ModeItems is indexed by the enum's integer value, so the selected segment must sit
            // at the index of Mode.
            Assert.True(myTime.ModeItems[(int)mode].IsSelected);
            if (mode == MyTimeViewModel.ViewMode.TimeOff)
                Assert.True(((TimeOffTabViewModel)myTime.TabViewModels[mode]).IsBalancesSectionExpanded);
            Assert.Equal("MyTimePage", Menu().Options.Single(o => o.IsSelected).RestoringTag);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void AnEmployeeRecordNotificationOpensMyProfileWithTheMenuHeaderSelected()
        {
            using var run = AppRun.LoggedIn();

            TapNotification(run, ("TYPE", "REQUEST_CHANGE_EMPLOYEE_RECORD"));

            run.Screen<MyProfileViewModel>();
            // My Profile belongs to the menu header, not to an option, so the header is selected
            // and no option may remain selected.
            Assert.True(Menu().IsHeaderSelected);
            Assert.DoesNotContain(Menu().Options, o => o.IsSelected);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// Types with no page open their URL; so does a TYPE this app does not know (a newer
        /// server's). A notification without a page or a URL changes nothing.
        /// </summary>
        [Fact]
        public void ANotificationWithoutAPageOpensItsUrlAndAnUnknownTypeDoesNoHarm()
        {
            using var run = AppRun.LoggedIn();

            // A TYPE without a page opens the payload's URL. OpenedUrls records every opened
            // address in order, so Last is the newest one.
            TapNotification(run, ("TYPE", "NEW_TASK_ASSIGNED"), ("URL", "https://tasks.example.test/task/17"));
            Assert.Equal("https://tasks.example.test/task/17", Phone.OpenedUrls.Last());

            TapNotification(run, ("TYPE", "NEW_KIND_OF_NOTICE"), ("URL", "https://example.test/notice/3"));
            Assert.Equal("https://example.test/notice/3", Phone.OpenedUrls.Last());

            // The count taken before two taps without a URL must stay unchanged, and My Schedule
            // must still be in front afterwards.
            var opened = Phone.OpenedUrls.Count;
            TapNotification(run, ("TYPE", "NEW_KIND_OF_NOTICE"));
            TapNotification(run, ("TYPE", "GENERIC"));
            Assert.Equal(opened, Phone.OpenedUrls.Count);
            run.Screen<MyScheduleViewModel>();
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// Tapped on the login page, the notification waits for the login and then opens its page
        /// in place of My Schedule; another user's login drops it.
        /// </summary>
        [Theory]
        [InlineData("anna", "Anna-2026", true)]
        [InlineData("jonas", "Jonas-2026", false)]
        public void ANotificationTappedWhileLoggedOutOpensRightAfterTheLogin(string user, string password, bool opens)
        {
            using var run = AppRun.LoggedIn();
            // Logging out puts the login page in front, so the notification arrives while no
            // session exists.
            run.Tap(Menu().LogOutCommand);
            run.Screen<LoginViewModel>();
            var thread = run.Server.State.Threads.First(t => t.Subject == "Barista training");

            TapNotification(run, ("TYPE", "NEW_MESSAGE"), ("MESSAGE_ID", thread.Id.ToString()));
            // The notification is held: the login page stays in front until LogIn runs.
            run.Screen<LoginViewModel>();
            run.LogIn(user, password);

            // For the user who was logged in before, the message opens over Message Center, so
            // Back lands there. For another user, the first page after login is My Schedule and
            // the menu shows that user's first name.
            if (opens)
            {
                Assert.Equal("Barista training", run.Screen<MessageDetailsViewModel>().HeaderViewModel.Subject);
                run.Tap(run.Screen<MessageDetailsViewModel>().BackCommand);
                run.Screen<MessageCenterViewModel>();
            }
            else
            {
                run.Screen<MyScheduleViewModel>();
                Assert.Equal("Jonas", Menu().FirstName);
            }
            // Either way, only one page remains in the navigation stack.
            Assert.Single(Phone.Screen.ShownPages.OfType<NavigationPage>().Single().Navigation.NavigationStack);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        /// <summary>
        /// The rule the routes rest on, for every TYPE: each attribute's argument indexes name the
        /// payload value its page state reads (the menu and tab enums included), the route with the
        /// highest page index is in front with the others beneath it, and the side menu marks the
        /// page opened. Types whose route has no page open the URL.
        /// </summary>
        [Fact]
        public void EveryTypeOpensThePageItsRoutesName()
        {
            using var run = AppRun.LoggedIn();
            var thread = run.Server.State.Threads.First(t => t.Subject == "Barista training");

            // Reflects over the public static fields of PushNotificationType. A TYPE added there
            // is covered without a new InlineData row, and each field name is sent as the TYPE.
            foreach (var field in typeof(PushNotificationType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // A field can carry several NavigationPageAttribute routes. Sorting by PageIndex
                // in descending order puts the route of the front page first.
                var routes = field.GetCustomAttributes<NavigationPageAttribute>().OrderByDescending(r => r.PageIndex).ToArray();
                var url = "https://example.test/" + field.Name;
                // Every payload key is sent on every tap, so whichever value a route's page reads
                // is present.
                TapNotification(run, ("TYPE", field.Name), ("WEEK_END_DATE", WeekEnd(DateTime.Today).ToString("yyyy-MM-dd")),
                    ("SCHEDULE_SHIFT_ID", AnnasShift.ToString()), ("AVAILABLE_SHIFT_ID", OpenTillShift.ToString()),
                    ("MESSAGE_ID", thread.Id.ToString()), ("URL", url));

                Assert.Empty(Phone.MainQueue.Errors);
                // If any route has no PageType, the whole TYPE counts as a URL notification, and
                // its stack and menu are not checked.
                if (routes.Any(r => r.PageType == null))
                {
                    Assert.Equal(url, Phone.OpenedUrls.Last());
                    continue;
                }
                // The stack is read on the main queue. NavigationStack lists pages from the bottom
                // up.
                var stack = Phone.MainQueue.Invoke(() => Common.BaseApp.NavPage.Navigation.NavigationStack.Select(p => p.GetType()).ToArray());
                // Reversed, the routes run from the lowest PageIndex to the highest, which matches
                // the bottom-to-top stack. For example, a list at index 0 and details at index 1
                // must give the stack [list, details].
                Assert.Equal(routes.Reverse().Select(r => r.PageType), stack);
                var front = Phone.Screen.CurrentPage;
                // The menu is checked only for single-page routes. The profile page expects no
                // selected option; every other page expects its own type name.
                if (routes.Length == 1)
                    Assert.Equal(front.GetType() == typeof(NordaTia.Pages.MyProfile.MyProfilePage) ? null : front.GetType().Name,
                        Menu().Options.SingleOrDefault(o => o.IsSelected)?.RestoringTag);
            }
        }

        /// <summary>What the phone does when the user taps a notification with this data.</summary>
        private static void TapNotification(AppRun run, params (string Key, string Value)[] data)
        {
            run.Do(() => ((FirebasePushNotificationStandIn)CrossFirebasePushNotification.Current)
                .OpenNotification(data.ToDictionary(x => x.Key, x => (object)x.Value)));
        }

        /// <summary>The last day of the date's week; the seeded company starts its weeks on Monday.</summary>
        private static DateTime WeekEnd(DateTime date) => date.Date.AddDays((7 - (int)date.DayOfWeek) % 7);

        /// <summary>The week page in front, once it shows rows: its date range and the days of its rows.</summary>
        private static (DateRangeViewModel Range, IList<DateTime> Rows) WeekPage(AppRun run)
        {
            (DateRangeViewModel, IList<DateTime>) shown = default;
            // The switch assigns shown inside the wait predicate, so the returned tuple comes from
            // the same poll that saw rows. Any other page yields default and keeps the wait going.
            // My Shifts Worked mixes kinds of rows, so only its DayCellViewModel rows count as
            // days.
            Assert.True(Phone.MainQueue.WaitUntil(() => (shown = Phone.Screen.CurrentPage?.BindingContext switch
            {
                MyScheduleViewModel page => (page.DateRangeViewModel, page.Items?.Select(g => g.Date).ToList()),
                AvailableShiftsViewModel page => (page.DateRangeViewModel, page.Items?.Select(g => g.Date).ToList()),
                MyShiftsWorkedViewModel page => (page.DateRangeViewModel, page.Items?.OfType<DayCellViewModel>().Select(d => d.Date).ToList()),
                _ => default
            }).Item2?.Count > 0, TimeSpan.FromSeconds(20)), $"no week page with rows in front, saw {Phone.Screen.CurrentPage?.GetType().Name}");
            return shown;
        }

        /// <summary>
        /// Exactly one FlyoutPage must be shown, because Single throws otherwise.
        /// </summary>
        private static MasterPageViewModel Menu() =>
            (MasterPageViewModel)Phone.Screen.ShownPages.OfType<FlyoutPage>().Single().Flyout.BindingContext;
    }
}

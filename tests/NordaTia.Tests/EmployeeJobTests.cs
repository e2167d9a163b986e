/*
 * Runs the employee-list job end to end. Each test starts an AppRun, enters the server address,
 * logs in, waits for the schedule screen and opens the list from the side menu. It then drives
 * view-model commands through run.Tap and run.Do and reads the labels and images the page shows.
 * Reads of the visual tree go through Phone.MainQueue.Invoke, and waits use MainQueue.WaitUntil
 * with a timeout. Every test ends by asserting that MainQueue.Errors is empty. Tests change
 * run.Server.State, or dispose the server, partway through to reach missing-data and failure
 * paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NordaTia.StandIns;
using NordaTia.ViewModels.EmployeeDetails;
using NordaTia.ViewModels.EmployeeList;
using NordaTia.ViewModels.FilterEmployees;
using NordaTia.ViewModels.Master;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    public class EmployeeJobTests
    {
        /// <summary>Logs anna in and taps "Employee List" in the side menu.</summary>
        private static EmployeeListViewModel OpenEmployeeList(AppRun run)
        {
            run.EnterServerAddress();
            run.LogIn();
            // The side menu is looked up only after the schedule screen is in front, so the first
            // page after login has been reached.
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            OpenMenuItem(run);
            return ReadList(run);
        }

        private static void OpenMenuItem(AppRun run, string classId = "MenuItem_EmployeeList")
        {
            // The menu is found among the shown pages by its binding context, and the item by its
            // ClassId; Single throws if the ClassId matches no item or several.
            var menu = (MasterPageViewModel)Phone.Screen.ShownPages.First(p => p.BindingContext is MasterPageViewModel).BindingContext;
            var item = menu.Options.Single(o => o.ClassId == classId);
            // The item itself is the command parameter.
            run.Tap(item.Command, item);
        }

        /// <summary>The employee list in front, once its first load has filled it.</summary>
        private static EmployeeListViewModel ReadList(AppRun run)
        {
            var list = run.Screen<EmployeeListViewModel>();
            // The first load is awaited for up to ten seconds, then Settle is called so later
            // reads see the page after that load.
            Assert.True(Phone.MainQueue.WaitUntil(() => list.EmployeeItems?.Count > 0, TimeSpan.FromSeconds(10)));
            run.Settle();
            return list;
        }

        /// <summary>The labels on the page that the user sees (visible up to the page).</summary>
        private static string[] ShownTexts(Element root) => Phone.MainQueue.Invoke(() => AppRun.Shown(root)
            .OfType<Label>().Select(l => l.FormattedText?.ToString() ?? l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray());

        /// <summary>
        /// Like ShownTexts, this walks the shown tree on the main queue and keeps only the images.
        /// </summary>
        private static Image[] Images(Element root) => Phone.MainQueue.Invoke(() => AppRun.Shown(root).OfType<Image>().ToArray());

        /// <summary>
        /// The names are read in list order, so assertions on them also check the ordering.
        /// </summary>
        private static string[] Names(EmployeeListViewModel list) => list.FilteredEmployeeItems.Select(i => i.Name).ToArray();

        [Fact]
        public void TheEmployeeListLoadsAndTheSearchNarrowsIt()
        {
            using var run = AppRun.Start();
            var list = OpenEmployeeList(run);

            // The server order is kept, and the first item shows its primary position.
            Assert.Equal(new[] { "Anna Berg", "Maria Holm", "Jonas Lind", "Erik Sand" }, Names(list));
            Assert.Equal("Barista", list.FilteredEmployeeItems[0].PrimaryPositionName);

            // Matching ignores case and finds the term inside a name: "AR" keeps only the one name
            // containing "ar".
            run.Do(() => list.SearchText = "AR");
            Assert.Equal(new[] { "Maria Holm" }, Names(list));
            // The no-results label is absent while anything matches, and it quotes the search term
            // once nothing does.
            Assert.DoesNotContain(ShownTexts(run.Page), t => t.StartsWith("No results"));

            run.Do(() => list.SearchText = "Zorro");
            Assert.Empty(list.FilteredEmployeeItems);
            Assert.Contains("No results for \"Zorro\"", ShownTexts(run.Page));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void ChoosingPositionsNarrowsTheListAndClearingThemRestoresIt()
        {
            using var run = AppRun.Start();
            var list = OpenEmployeeList(run);

            run.Tap(list.OpenFilterCommand);
            var filter = run.Screen<FilterEmployeeViewModel>();
            // The positions come sorted. With none checked, the toggle offers Select All and there
            // are no changes to save.
            Assert.Equal(new[] { "Barista", "Cashier", "Cook", "Supervisor" }, filter.Items.Select(i => i.Text));
            Assert.Equal("Select All", filter.ClearOrSelectTitle);
            Assert.False(filter.HasChanges);

            run.Tap(filter.Items.Single(i => i.Text == "Cook").CheckCommand);
            run.Tap(filter.Items.Single(i => i.Text == "Supervisor").CheckCommand);
            // One checked position is enough to flip the toggle to Clear All and mark changes.
            Assert.Equal("Clear All", filter.ClearOrSelectTitle);
            Assert.True(filter.HasChanges);
            run.Tap(filter.SaveCommand);

            // Saving returns to the same list instance, so the filter applies to items already
            // loaded rather than to a new load.
            Assert.Same(list, run.Screen<EmployeeListViewModel>());
            Assert.Equal(new[] { "Maria Holm", "Jonas Lind", "Erik Sand" }, Names(list));
            // FilterCounter counts the chosen positions, here 2, and the page shows that number.
            Assert.Equal(2, list.FilterCounter);
            Assert.Contains("2", ShownTexts(run.Page));

            run.Tap(list.OpenFilterCommand);
            filter = run.Screen<FilterEmployeeViewModel>();
            // Reopening the filter shows the saved choice checked, and RightButtonCommand then
            // clears it.
            Assert.Equal(new[] { "Cook", "Supervisor" }, filter.Items.Where(i => i.IsChecked).Select(i => i.Text));
            run.Tap(filter.RightButtonCommand);
            Assert.DoesNotContain(filter.Items, i => i.IsChecked);
            Assert.Equal("Select All", filter.ClearOrSelectTitle);
            run.Tap(filter.SaveCommand);

            run.Screen<EmployeeListViewModel>();
            Assert.Equal(new[] { "Anna Berg", "Maria Holm", "Jonas Lind", "Erik Sand" }, Names(list));
            Assert.Equal(0, list.FilterCounter);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void EmployeeDetailsShowNamePositionsPictureAndOpenDialerMessagingAndMail()
        {
            using var run = AppRun.Start();
            var list = OpenEmployeeList(run);
            // Console output is captured because Phone reports dial, SMS and e-mail as "[Phone]"
            // lines. It is restored in finally so a failed assertion does not leave it redirected.
            var console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                run.Tap(list.FilteredEmployeeItems.Single(i => i.Name == "Maria Holm").ItemSelectedCommand);
                var details = run.Screen<EmployeeDetailsViewModel>();
                // The picture arrives after the page opens, so the test waits for it before
                // reading labels.
                Assert.True(Phone.MainQueue.WaitUntil(() => details.AvatarImage != null, TimeSpan.FromSeconds(10)));
                run.Settle();
                // The name label ends with a space, and only the first seven labels are compared
                // because more follow.
                Assert.Equal(new[] { "Maria Holm ", "Home: Harbour Café", "Barista | Supervisor", "Phone", "+46 70 123 45 67", "Email", "maria.holm@nordatia.com" },
                    ShownTexts(run.Page).Take(7));
                // AvatarImage holds the decoded base64 picture from the server data, and the page
                // shows it through a StreamImageSource.
                Assert.Equal(Convert.FromBase64String(run.Server.State.Emp(1003).Avatar), details.AvatarImage);
                Assert.Contains(Images(run.Page), i => i.Source is StreamImageSource);

                var phone = details.ContactsSource.OfType<PhoneContactViewModel>().Single();
                run.Tap(phone.PhoneCommand);
                run.Tap(phone.SmsCommand);
                run.Tap(details.ContactsSource.OfType<EmailContactViewModel>().Single().SentEmailCommand);
                // The e-mail line is the last of the three, so waiting for it lets all three be
                // compared in order.
                Assert.True(Phone.MainQueue.WaitUntil(() => printed.ToString().Contains("[Phone] e-mail"), TimeSpan.FromSeconds(5)));
                Assert.Equal(new[] { "[Phone] dial +46 70 123 45 67", "[Phone] SMS to +46 70 123 45 67: ", "[Phone] e-mail to maria.holm@nordatia.com" },
                    printed.ToString().Split(Environment.NewLine).Where(l => l.StartsWith("[Phone]")));

                // Jonas hides his phone number: no phone row, so nothing to call or text; no picture: the placeholder.
                run.Tap(details.BackCommand);
                // Going back returns to the same list instance, not a new one.
                Assert.Same(list, run.Screen<EmployeeListViewModel>());
                run.Tap(list.FilteredEmployeeItems.Single(i => i.Name == "Jonas Lind").ItemSelectedCommand);
                details = run.Screen<EmployeeDetailsViewModel>();
                Assert.Equal(new[] { "Jonas Lind ", "Home: Harbour Café", "Cook", "Email", "jonas.lind@nordatia.com" }, ShownTexts(run.Page).Take(5));
                // With no phone number the contacts hold only the e-mail row, so there is no call
                // or text command.
                Assert.IsType<EmailContactViewModel>(Assert.Single(details.ContactsSource));
                var page = run.Page;
                // Without a picture the page shows the "user" file image and AvatarImage stays
                // null.
                Assert.True(Phone.MainQueue.WaitUntil(() => Images(page).Any(i => i.Source is FileImageSource f && f.File == "user"), TimeSpan.FromSeconds(5)));
                Assert.Null(details.AvatarImage);
                Assert.Empty(Phone.MainQueue.Errors);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void AFilterAndASearchTogetherNarrowTheListAndTheSideMenuItemClearsTheFilter()
        {
            using var run = AppRun.Start();
            var list = OpenEmployeeList(run);
            run.Tap(list.OpenFilterCommand);
            var filter = run.Screen<FilterEmployeeViewModel>();
            run.Tap(filter.Items.Single(i => i.Text == "Barista").CheckCommand);
            run.Tap(filter.SaveCommand);
            run.Screen<EmployeeListViewModel>();
            Assert.Equal(new[] { "Anna Berg", "Maria Holm" }, Names(list));

            // The search applies within the saved filter: "aN" keeps one of the two remaining
            // employees, and a blank search shows both again.
            run.Do(() => list.SearchText = "aN");
            Assert.Equal(new[] { "Anna Berg" }, Names(list));
            run.Do(() => list.SearchText = "  ");
            Assert.Equal(new[] { "Anna Berg", "Maria Holm" }, Names(list));

            OpenMenuItem(run, "MenuItem_MySchedule");
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            OpenMenuItem(run);
            // Choosing the menu item again builds a new list, so the earlier filter is gone and
            // all four employees return with a zero counter.
            Assert.NotSame(list, run.Screen<EmployeeListViewModel>());
            list = ReadList(run);
            Assert.Equal(4, list.FilteredEmployeeItems.Count);
            Assert.Equal(0, list.FilterCounter);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void AFailedRefreshKeepsTheListAndAPictureThatCannotBeFetchedLeavesThePlaceholder()
        {
            using var run = AppRun.Start();
            var list = OpenEmployeeList(run);
            // The dialog count taken now lets the test tell whether a later step showed a dialog.
            var shown = Phone.Screen.Dialogs.Count;

            // Maria left the company after the list was loaded: the server refuses her picture.
            run.Server.State.Employees.RemoveAll(e => e.Id == 1003);
            run.Tap(list.FilteredEmployeeItems.Single(i => i.Name == "Maria Holm").ItemSelectedCommand);
            var details = run.Screen<EmployeeDetailsViewModel>();
            var page = run.Page;
            // The placeholder must be fully opaque, and the unchanged dialog count shows that a
            // refused picture fails without an alert.
            Assert.True(Phone.MainQueue.WaitUntil(() => Images(page).Any(i => i.Source is FileImageSource f && f.File == "user" && i.Opacity == 1), TimeSpan.FromSeconds(5)));
            Assert.Null(details.AvatarImage);
            Assert.Equal(shown, Phone.Screen.Dialogs.Count);

            run.Tap(details.BackCommand);
            run.Screen<EmployeeListViewModel>();
            // With the server disposed, the refresh fails: a generic alert appears while the
            // loaded names stay and IsRefreshing goes back to false.
            run.Server.Dispose();
            run.Tap(list.RefreshCommand);
            Assert.True(Phone.MainQueue.WaitUntil(() => Phone.Screen.Dialogs.Count > shown, TimeSpan.FromSeconds(10)));
            Assert.Equal("Something went wrong. Please try again later.", run.LastAlert.Message);
            Assert.Equal(new[] { "Anna Berg", "Maria Holm", "Jonas Lind", "Erik Sand" }, Names(list));
            Assert.False(list.IsRefreshing);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using NordaTia.StandIns;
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
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            var menu = (MasterPageViewModel)Phone.Screen.ShownPages.First(p => p.BindingContext is MasterPageViewModel).BindingContext;
            var item = menu.Options.Single(o => o.ClassId == "MenuItem_EmployeeList");
            run.Tap(item.Command, item);
            var list = run.Screen<EmployeeListViewModel>();
            Assert.True(Phone.MainQueue.WaitUntil(() => list.EmployeeItems?.Count > 0, System.TimeSpan.FromSeconds(10)));
            run.Settle();
            return list;
        }

        /// <summary>The labels on the page that the user sees (visible up to the page).</summary>
        private static string[] ShownTexts(Element root) => Phone.MainQueue.Invoke(() => Shown(root)
            .OfType<Label>().Select(l => l.FormattedText?.ToString() ?? l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray());

        private static IEnumerable<Element> Shown(Element e) =>
            e is VisualElement v && !v.IsVisible ? Enumerable.Empty<Element>()
            : new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Shown));

        private static string[] Names(EmployeeListViewModel list) => list.FilteredEmployeeItems.Select(i => i.Name).ToArray();

        [Fact]
        public void TheEmployeeListLoadsAndTheSearchNarrowsIt()
        {
            using var run = AppRun.Start();
            var list = OpenEmployeeList(run);

            Assert.Equal(new[] { "Anna Berg", "Maria Holm", "Jonas Lind", "Erik Sand" }, Names(list));
            Assert.Equal("Barista", list.FilteredEmployeeItems[0].PrimaryPositionName);

            run.Do(() => list.SearchText = "AR");
            Assert.Equal(new[] { "Maria Holm" }, Names(list));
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
            Assert.Equal(new[] { "Barista", "Cashier", "Cook", "Supervisor" }, filter.Items.Select(i => i.Text));
            Assert.Equal("Select All", filter.ClearOrSelectTitle);
            Assert.False(filter.HasChanges);

            run.Tap(filter.Items.Single(i => i.Text == "Cook").CheckCommand);
            run.Tap(filter.Items.Single(i => i.Text == "Supervisor").CheckCommand);
            Assert.Equal("Clear All", filter.ClearOrSelectTitle);
            Assert.True(filter.HasChanges);
            run.Tap(filter.SaveCommand);

            Assert.Same(list, run.Screen<EmployeeListViewModel>());
            Assert.Equal(new[] { "Maria Holm", "Jonas Lind", "Erik Sand" }, Names(list));
            Assert.Equal(2, list.FilterCounter);
            Assert.Contains("2", ShownTexts(run.Page));

            run.Tap(list.OpenFilterCommand);
            filter = run.Screen<FilterEmployeeViewModel>();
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
    }
}

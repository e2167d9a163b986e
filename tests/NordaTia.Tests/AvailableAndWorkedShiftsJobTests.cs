/*
 * Tests the Available Shifts and My Shifts Worked screens of a signed-in app against the server's
 * seeded data for employee 1001. Each test opens a screen from the side menu through Menu<T>,
 * which waits for the first load, and then moves the week picker with Week until a given day is in
 * range. It acts through swipe actions or detail-page commands and checks the toasts, the alerts
 * and the server state. Server state is read only under run.Server.State.Sync, because the app's
 * requests change it at the same time. A reply is queued on Phone.Screen.Replies before a tap that
 * raises a confirmation; when none is queued, the confirmation is accepted, as the offer pick-up
 * shows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Common.UI.CustomControls;
using OptionWithBubbleCellViewModel = Common.UI.ViewModels.Master.OptionWithBubbleCellViewModel;
using NordaTia.Resources.Multilingual;
using Msg = NordaTia.Resources.Multilingual.Messages;
using NordaTia.StandIns;
using NordaTia.ViewModels.AvailableShiftDetails;
using NordaTia.ViewModels.AvailableShifts;
using NordaTia.ViewModels.Feedback;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MyShiftsWorked;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    public class AvailableAndWorkedShiftsJobTests
    {
        // Seeded requests anna may act on: 5039 open (today +2), 5018 jonas's offer on a day
        // she is not available (+3), 5028 maria's swap asked of anna's 5009 (+4).
        private const long Open = 5039, Offer = 5018, Swap = 5028;

        [Fact]
        public void AvailableShiftsListPicksUpCancelsAndDeniesEachWithItsToastAndReload()
        {
            using var run = AppRun.LoggedIn();
            var list = Menu<AvailableShiftsViewModel>(run, "MenuItem_AvailableShifts");
            // The watcher has to be attached before any action, because it only sees toasts added
            // after it.
            var toasts = new ToastWatch(run.Page);
            Week(run, list.DateRangeViewModel, DayOf(run, Open));
            // Rows with a model id above 0 are real shifts, so more than one means the week holds
            // more than a single request.
            Assert.True(list.Items.SelectMany(g => g).Count(i => i.Model?.Id > 0) > 1);
            Assert.Matches(@"^Refreshed at \d", list.RefreshedAtTime);
            // The dialog count is kept to show that picking up an open shift and cancelling that
            // pick-up raise no confirmation, unlike the offer and swap below.
            var dialogs = Phone.Screen.Dialogs.Count;

            // After the pick-up the row's only action is Cancel, and 1001 is among the server
            // request's requesters.
            Swipe(run, Row(list, Open), Labels.PickUp);
            Assert.Equal(dialogs, Phone.Screen.Dialogs.Count);
            Assert.Equal(Msg.AvailableShiftPickUpSuccess, toasts.Last);
            Assert.Equal(new[] { "Cancel" }, Actions(Row(list, Open)));
            Assert.Contains(1001L, Request(run, Open).Requesters);

            Swipe(run, Row(list, Open), "Cancel");
            Assert.Equal(dialogs, Phone.Screen.Dialogs.Count);
            Assert.Equal(Msg.AvailableShiftCancelPickUpSuccess, toasts.Last);
            Assert.Equal(new[] { Labels.PickUp }, Actions(Row(list, Open)));
            Assert.Empty(Request(run, Open).Requesters);

            Week(run, list.DateRangeViewModel, DayOf(run, Offer));
            // An offer asks for confirmation first; with no reply queued the alert is accepted and
            // the pick-up goes through.
            Swipe(run, Row(list, Offer), Labels.PickUp);
            Assert.Equal((Labels.PickUpRequestTitle, Labels.PickUpRequestText), (run.LastAlert.Title, run.LastAlert.Message));
            Assert.Equal(Msg.AvailableShiftPickUpSuccess, toasts.Last);
            Assert.Contains(1001L, Request(run, Offer).Requesters);

            Week(run, list.DateRangeViewModel, DayOf(run, Swap));
            // Denying a swap removes the request from the server and the row from the list.
            Swipe(run, Row(list, Swap), Labels.Deny);
            Assert.Equal((Labels.DenyRequestTitle, Labels.DenyRequestText), (run.LastAlert.Title, run.LastAlert.Message));
            Assert.Equal(Msg.AvailableShiftSwapDenySuccess, toasts.Last);
            Assert.Null(Find(list, Swap));
            Assert.Null(Request(run, Swap));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void CancelOnTheConfirmationPicksUpAndDeniesNothing()
        {
            using var run = AppRun.LoggedIn();
            var list = Menu<AvailableShiftsViewModel>(run, "MenuItem_AvailableShifts");
            var toasts = new ToastWatch(run.Page);

            // For both confirmed actions, answering Cancel must leave the row's actions and the
            // server requesters unchanged, and no toast may appear.
            foreach (var (id, action) in new[] { (Offer, Labels.PickUp), (Swap, Labels.Deny) })
            {
                Week(run, list.DateRangeViewModel, DayOf(run, id));
                var before = Actions(Row(list, id));
                // The queued reply answers the next alert.
                Phone.Screen.Replies.Enqueue("Cancel");
                Swipe(run, Row(list, id), action);

                Assert.Equal("Cancel", run.LastAlert.Answer);
                Assert.Equal(before, Actions(Row(list, id)));
                Assert.DoesNotContain(1001L, Request(run, id).Requesters);
            }
            Assert.Empty(toasts.Seen);
        }

        /// <summary>A request that changed on the server since the list loaded: the alert, no toast, a reload.</summary>
        [Theory]
        [InlineData(Open, "Pick Up")]
        [InlineData(Open, "Cancel")]
        [InlineData(Swap, "Deny")]
        public void AnActionOnARequestThatIsGoneShowsScheduleChangedAndReloads(long id, string action)
        {
            using var run = AppRun.LoggedIn();
            // For Cancel, 1001 is added as a requester before the list loads, so the row offers
            // Cancel.
            if (action == "Cancel")
                lock (run.Server.State.Sync) Request(run, id).Requesters.Add(1001);
            var list = Menu<AvailableShiftsViewModel>(run, "MenuItem_AvailableShifts");
            var toasts = new ToastWatch(run.Page);
            Week(run, list.DateRangeViewModel, DayOf(run, id));
            // The row is kept so the test can show that the reload later replaced it.
            var row = Row(list, id);
            // The server changes only after the list has loaded: the requesters are cleared or the
            // request is removed, so the app acts on data that is out of date.
            lock (run.Server.State.Sync)
            {
                if (action == "Cancel") Request(run, id).Requesters.Clear();
                else run.Server.State.Requests.Remove(id);
            }

            Swipe(run, row, action);

            Assert.Equal((Labels.Alert, Labels.ScheduleChangedError), (run.LastAlert.Title, run.LastAlert.Message));
            Assert.Empty(toasts.Seen);
            // A reload builds new row objects: a cancelled request comes back with Pick Up, and a
            // removed one is gone.
            Assert.NotSame(row, Find(list, id));
            if (action == "Cancel") Assert.Equal(new[] { Labels.PickUp }, Actions(Row(list, id)));
            else Assert.Null(Find(list, id));
        }

        [Fact]
        public void AvailableShiftDetailsShowTheRequestAndItsButtonsActAndReturnToTheList()
        {
            using var run = AppRun.LoggedIn();
            var list = Menu<AvailableShiftsViewModel>(run, "MenuItem_AvailableShifts");
            var toasts = new ToastWatch(run.Page);

            var details = Details(run, list, Open);
            // An open request names who posted it and shows only Pick Up.
            Assert.Equal("Posted by Erik Sand", details.RequestTypeText);
            Assert.True(details.IsPickUpButtonVisible);
            Back(run, details);

            details = Details(run, list, Offer);
            Assert.Equal("Open for Switch Jonas Lind", details.RequestTypeText);
            Assert.Equal("Family dinner, can anyone take this?", details.Message);
            Assert.Equal((true, false, false), (details.IsPickUpButtonVisible, details.IsCancelButtonVisible, details.IsDenyButtonVisible));
            // The shift's day is shown in "dddd, MMMM dd" format among the page's labels.
            Assert.Contains(DayOf(run, Offer).ToString("dddd, MMMM dd"), Texts(run.Page));
            // Pick Up on details asks the same confirmation, closes details and goes back to the
            // list; the toast is read only after Settle.
            run.Tap(details.PickUpCommand);
            Assert.Equal(Labels.PickUpRequestTitle, run.LastAlert.Title);
            run.Screen<AvailableShiftsViewModel>();
            run.Settle();
            Assert.Equal(Msg.AvailableShiftPickUpSuccess, toasts.Last);
            Assert.Contains(1001L, Request(run, Offer).Requesters);

            details = Details(run, list, Offer);
            // Reopened after the pick-up, the details show Cancel instead of Pick Up, plus the
            // PickUpPending label.
            Assert.Equal((false, true), (details.IsPickUpButtonVisible, details.IsCancelButtonVisible));
            Assert.Contains(Labels.PickUpPending, Texts(run.Page));
            run.Tap(details.CancelCommand);
            run.Screen<AvailableShiftsViewModel>();
            run.Settle();
            Assert.Equal(Msg.AvailableShiftCancelPickUpSuccess, toasts.Last);
            Assert.Empty(Request(run, Offer).Requesters);

            details = Details(run, list, Swap);
            // A swap shows Pick Up and Deny together, and the requester's first name appears among
            // the labels.
            Assert.True(details.IsSwapRequest);
            Assert.Equal((true, true), (details.IsPickUpButtonVisible, details.IsDenyButtonVisible));
            Assert.Contains("Maria", Texts(run.Page));
            // A cancelled deny keeps the same details view model on screen and the request on the
            // server; the second tap, with no reply queued, is accepted.
            Phone.Screen.Replies.Enqueue("Cancel");
            run.Tap(details.DenyCommand);
            Assert.Same(details, run.Screen<AvailableShiftDetailsViewModel>());
            Assert.NotNull(Request(run, Swap));
            run.Tap(details.DenyCommand);
            Assert.Equal(Labels.DenyRequestTitle, run.LastAlert.Title);
            run.Screen<AvailableShiftsViewModel>();
            run.Settle();
            Assert.Equal(Msg.AvailableShiftSwapDenySuccess, toasts.Last);
            Assert.Null(Find(list, Swap));
            Assert.Null(Request(run, Swap));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void APickUpFromDetailsOfARequestThatIsGoneAlertsAndClosesTheDetails()
        {
            using var run = AppRun.LoggedIn();
            var list = Menu<AvailableShiftsViewModel>(run, "MenuItem_AvailableShifts");
            var details = Details(run, list, Open);
            // The request is removed only after the details have loaded.
            lock (run.Server.State.Sync) run.Server.State.Requests.Remove(Open);

            run.Tap(details.PickUpCommand);

            Assert.Equal((Labels.Alert, Labels.ScheduleChangedError), (run.LastAlert.Title, run.LastAlert.Message));
            run.Screen<AvailableShiftsViewModel>();
            // ToastMessage is static; null shows that no success toast is waiting for the list.
            Assert.Null(AvailableShiftsViewModel.ToastMessage);
        }

        [Fact]
        public void MyShiftsWorkedShowsTheWeekReviewsADayAndStopsAtThisWeek()
        {
            using var run = AppRun.LoggedIn();
            var menu = MenuOf(run);
            // The badge counts distinct dates that have an adjusted shift (AdjIn set), so two
            // adjusted shifts on one day count once.
            var toReview = Worked(run, 1001).Where(w => w.AdjIn != null).Select(w => w.Date).Distinct().Count();
            Assert.Equal(toReview, Badge(menu, "MenuItem_MyShiftsWorked"));
            var week = Menu<MyShiftsWorkedViewModel>(run, "MenuItem_MyShiftsWorked");
            var range = week.DateRangeViewModel;
            var thisWeek = range.InDate;

            // The current week is the last one: the right arrow is disabled and Next leaves InDate
            // unchanged.
            Assert.False(range.IsRightArrowEnabled);
            run.Tap(range.NextCommand);
            Assert.Equal(thisWeek, range.InDate);

            var adjusted = Worked(run, 1001).First(w => w.AdjIn != null).Date;
            Week(run, range, adjusted);
            var days = week.Items.OfType<DayCellViewModel>().ToList();
            // There is one day cell per worked record inside the shown week, sorted by date.
            Assert.Equal(Worked(run, 1001).Where(w => w.Date >= range.InDate && w.Date <= range.OutDate).Select(w => w.Date).OrderBy(d => d), days.Select(d => d.Date));
            Assert.True(days.Count > 1);
            Assert.StartsWith(Labels.TotalHours + " ", week.HeaderLabelText);
            Assert.Contains(Texts(run.Page), t => System.Text.RegularExpressions.Regex.IsMatch(t, @"^Refreshed at \d"));
            var day = days.Single(d => d.Date == adjusted);
            // The adjusted day can be reviewed on its own, while Review All stays hidden for this
            // week.
            Assert.True(day.IsReviewAvailable);
            Assert.False(week.IsReviewAllButtonVisible);

            // Cancel on the review alert changes nothing, either on the cell or in the server's
            // Acknowledged dates.
            Phone.Screen.Replies.Enqueue("Cancel");
            run.Tap(day.ReviewCommand);
            Assert.Equal("Review " + adjusted.ToString("M"), run.LastAlert.Title);
            Assert.False(day.IsReviewed);
            Assert.DoesNotContain(adjusted, Employee(run, 1001).Acknowledged);

            // Accepting shows the day's total hours, marks the day reviewed, adds it to
            // Acknowledged and lowers the badge by one, polled for up to 5 s.
            run.Tap(day.ReviewCommand);
            Assert.StartsWith(Labels.TotalHours + " 7", run.LastAlert.Message);
            Assert.True(day.IsReviewed);
            Assert.Contains(adjusted, Employee(run, 1001).Acknowledged);
            Assert.True(Phone.MainQueue.WaitUntil(() => Badge(menu, "MenuItem_MyShiftsWorked") == toReview - 1, TimeSpan.FromSeconds(5)));

            // Going back to 14 days before the current week reaches a week with no worked data:
            // empty items, a null header and the NoShiftsWorked label.
            while (range.InDate > thisWeek.AddDays(-14))
                run.Tap(range.PrevCommand);
            Assert.Empty(week.Items);
            Assert.Null(week.HeaderLabelText);
            Assert.Contains(Labels.NoShiftsWorked, Texts(run.Page));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void ReviewAllApprovesEveryOpenDayOfTheWeekUnderTheWeeksTitle()
        {
            // anna's earliest seeded week: every worked day of it awaits review.
            using var run = AppRun.LoggedIn();
            var open = Worked(run, 1001).Select(w => w.Date).ToArray();
            var week = Menu<MyShiftsWorkedViewModel>(run, "MenuItem_MyShiftsWorked");
            // The week shown is the one holding 1001's earliest worked date.
            Week(run, week.DateRangeViewModel, open.Min());
            var range = week.DateRangeViewModel;
            var inWeek = open.Where(d => d >= range.InDate && d <= range.OutDate).OrderBy(d => d).ToList();
            Assert.True(week.IsReviewAllButtonVisible);

            run.Tap(week.ReviewAllCommand);

            // The title joins the week's first and last days in "M" format with "- "; the absence
            // of "{" shows that no format placeholder was left unfilled.
            Assert.Equal($"Review {range.InDate:M}- {range.OutDate:M}", run.LastAlert.Title);
            Assert.DoesNotContain("{", run.LastAlert.Title);
            // After Review All every cell is reviewed, the button hides, and the server's
            // Acknowledged dates equal the week's worked dates.
            Assert.All(week.Items.OfType<DayCellViewModel>(), d => Assert.True(d.IsReviewed));
            Assert.False(week.IsReviewAllButtonVisible);
            Assert.Equal(inWeek, Employee(run, 1001).Acknowledged.OrderBy(d => d));
        }

        [Fact]
        public void WorkedShiftDetailsShowSingleOrOriginalAndAdjustedValues()
        {
            using var run = AppRun.LoggedIn();
            var (week, adjusted) = WorkedWeek(run);
            var cells = week.Items.OfType<WorkedShiftCellViewModel>().ToList();

            // An unadjusted shift: single values, "-" where the server sent none.
            run.Tap(cells.First(c => !c.IsAdjusted).TapCommand);
            // An unadjusted shift has no dual rows, and a value the server did not send is shown
            // as "-".
            var details = run.Screen<WorkedShiftDetailsViewModel>();
            Assert.Null(details.DualInfoItems);
            Assert.Equal("Barista", details.InfoItems.Single(i => i.Label == Labels.Position).Value);
            Assert.Equal("-", details.InfoItems.Single(i => i.Label == Labels.ChargeSales).Value);
            run.Tap(details.BackCommand);
            run.Screen<MyShiftsWorkedViewModel>();

            // The adjusted one: original and adjusted columns, changes highlighted, who and why.
            run.Tap(cells.Single(c => c.IsAdjusted).TapCommand);
            details = run.Screen<WorkedShiftDetailsViewModel>();
            // The Out row has today's 16:00 as the original and 15:30 as the adjusted value; it is
            // highlighted because they differ, while the unchanged Position row is not.
            var outRow = details.DualInfoItems.Single(i => i.Label == Labels.Out);
            Assert.Equal((DateTime.Today + TimeSpan.FromHours(16)).ToShortTimeString(), outRow.Value);
            Assert.Equal((DateTime.Today + TimeSpan.FromHours(15.5)).ToShortTimeString(), outRow.SecondValue);
            Assert.True(outRow.IsHighlighted);
            Assert.False(details.DualInfoItems.Single(i => i.Label == Labels.Position).IsHighlighted);
            Assert.Contains("Erik Sand", string.Join("\n", Texts(run.Page)));
            Assert.Contains("Left early", string.Join("\n", Texts(run.Page)));
            // Feedback is offered but not yet given for this shift.
            Assert.True(details.IsFeedbackVisible);
            Assert.False(details.IsFeedbackChecked);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void FeedbackWithTheEmotionFacesIsChosenClearedSentOrLeftWithBack()
        {
            using var run = AppRun.LoggedIn();
            var (week, adjusted) = WorkedWeek(run);
            run.Tap(week.Items.OfType<WorkedShiftCellViewModel>().Single(c => c.IsAdjusted).TapCommand);
            var details = run.Screen<WorkedShiftDetailsViewModel>();
            var toasts = new ToastWatch(run.Page);

            run.Tap(details.FeedbackCommand);
            var feedback = Feedback(run);
            // The three metrics come in a fixed order.
            Assert.Equal(new[] { Labels.LikedMyShedule, Labels.TeamPerformedWell, Labels.PerformedWell }, feedback.FeedbackMetricsSource.Select(m => m.Title));
            Assert.False(feedback.IsSaveEnabled);
            // Tapping the same face twice clears it to EmotionType.None and disables Save again,
            // so Save needs at least one chosen face.
            run.Tap(feedback.FeedbackMetricsSource[0].HappyCommand);
            Assert.True(feedback.IsSaveEnabled);
            run.Tap(feedback.FeedbackMetricsSource[0].HappyCommand);
            Assert.Equal(EmotionType.None, feedback.FeedbackMetricsSource[0].CurrentEmotion);
            Assert.False(feedback.IsSaveEnabled);
            // Happy on the first metric, Sad on the second and nothing on the third are saved as
            // 3, 1 and 0, ordered by MetricId.
            run.Tap(feedback.FeedbackMetricsSource[0].HappyCommand);
            run.Tap(feedback.FeedbackMetricsSource[1].SadCommand);
            run.Tap(feedback.SaveCommand);

            // Save goes back to the same details instance; the toast is read after Settle.
            Assert.Same(details, run.Screen<WorkedShiftDetailsViewModel>());
            run.Settle();
            Assert.Equal(Labels.ShiftFeedbackSubmitted, toasts.Last);
            Assert.True(details.IsFeedbackChecked);
            Assert.Equal(new int?[] { 3, 1, 0 }, Metrics(run, adjusted));

            // Feedback by the swipe on another shift, left with Back: the original values come back.
            run.Tap(details.BackCommand);
            run.Screen<MyShiftsWorkedViewModel>();
            var other = week.Items.OfType<WorkedShiftCellViewModel>().First(c => !c.IsAdjusted);
            // The swipe's Feedback action opens the same feedback page for an unadjusted shift.
            Swipe(run, other, Labels.Feedback);
            feedback = Feedback(run);
            run.Tap(feedback.FeedbackMetricsSource[2].NeutralCommand);
            Assert.True(feedback.IsSaveEnabled);
            // Back discards the choice: the page's models return to null values and no other
            // worked shift gets feedback on the server.
            run.Tap(feedback.BackCommand);
            run.Screen<MyShiftsWorkedViewModel>();
            Assert.All(feedback.FeedbackModels, m => Assert.Null(m.MetricValue));
            Assert.All(Worked(run, 1001).Where(w => w != adjusted), w => Assert.All(w.Feedback, f => Assert.Null(f.MetricValue)));

            // Sent from the swipe: the toast shows on the week list.
            var weekToasts = new ToastWatch(run.Page);
            // Only Neutral on the third metric is sent as 0, 0 and 2.
            Swipe(run, other, Labels.Feedback);
            feedback = Feedback(run);
            run.Tap(feedback.FeedbackMetricsSource[2].NeutralCommand);
            run.Tap(feedback.SaveCommand);
            run.Screen<MyShiftsWorkedViewModel>();
            run.Settle();
            Assert.Equal(Labels.ShiftFeedbackSubmitted, weekToasts.Last);
            Assert.Contains(Worked(run, 1001), w => w != adjusted && Metrics(run, w).SequenceEqual(new int?[] { 0, 0, 2 }));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        // ---- helpers ----

        /// <summary>My Shifts Worked on the week of anna's adjusted shift.</summary>
        private static (MyShiftsWorkedViewModel, NordaTia.Server.Worked) WorkedWeek(AppRun run)
        {
            var week = Menu<MyShiftsWorkedViewModel>(run, "MenuItem_MyShiftsWorked");
            // The first worked record with AdjIn set is treated as "the adjusted shift"; the
            // tests' Single(c => c.IsAdjusted) expects it to be the only adjusted shift in its
            // week.
            var adjusted = Worked(run, 1001).First(w => w.AdjIn != null);
            Week(run, week.DateRangeViewModel, adjusted.Date);
            return (week, adjusted);
        }

        /// <summary>
        /// First() throws when no shown page is bound to a MasterPageViewModel.
        /// </summary>
        private static MasterPageViewModel MenuOf(AppRun run) =>
            Phone.Screen.ShownPages.Select(p => p.BindingContext).OfType<MasterPageViewModel>().First();

        /// <summary>
        /// The cast throws when the option with that ClassId has no bubble.
        /// </summary>
        private static long Badge(MasterPageViewModel menu, string classId) =>
            ((OptionWithBubbleCellViewModel)menu.Options.First(o => o.ClassId == classId)).Count;

        /// <summary>A tap on the side-menu item; the page's first load is waited for.</summary>
        private static T Menu<T>(AppRun run, string classId) where T : class
        {
            var item = MenuOf(run).Options.First(o => o.ClassId == classId);
            run.Tap(item.Command, item);
            var vm = run.Screen<T>();
            // T has to expose an Items property, read through dynamic; the page counts as loaded
            // once Items is no longer null, within 10 s.
            Assert.True(Phone.MainQueue.WaitUntil(() => (vm as dynamic).Items != null, TimeSpan.FromSeconds(10)));
            return vm;
        }

        /// <summary>The week arrows, tapped until the week holding the day is shown.</summary>
        private static void Week(AppRun run, DateRangeViewModel range, DateTime day)
        {
            // At most four taps in each direction, so the day must be within four weeks of the
            // shown week or InRange fails after the settle.
            for (int i = 0; i < 4 && day < range.InDate; i++)
                run.Tap(range.PrevCommand);
            for (int i = 0; i < 4 && day > range.OutDate; i++)
                run.Tap(range.NextCommand);
            run.Settle();
            Assert.InRange(day, range.InDate, range.OutDate);
        }

        /// <summary>
        /// Flattens the grouped items; rows without a model are skipped, and the result is null
        /// when the id is absent.
        /// </summary>
        private static ShiftItemViewModel Find(AvailableShiftsViewModel list, long id) =>
            list.Items.SelectMany(g => g).OfType<ShiftItemViewModel>().FirstOrDefault(i => i.Model?.Id == id);

        /// <summary>
        /// Throws a test failure that names the id when the row is missing.
        /// </summary>
        private static ShiftItemViewModel Row(AvailableShiftsViewModel list, long id) =>
            Find(list, id) ?? throw new Xunit.Sdk.XunitException($"no row for shift {id}");

        /// <summary>
        /// The texts of the row's right swipe actions, in order.
        /// </summary>
        private static string[] Actions(SwipeCellViewModel row) => row.RightActions.Select(a => a.Text).ToArray();

        /// <summary>A right swipe on the row, then a tap on the action.</summary>
        private static void Swipe(AppRun run, SwipeCellViewModel row, string action)
        {
            // Single() throws when the action is missing or appears twice; the action's own
            // CommandParameter is passed.
            var a = row.RightActions.Single(x => x.Text == action);
            run.Tap(a.Command, a.CommandParameter);
        }

        private static AvailableShiftDetailsViewModel Details(AppRun run, AvailableShiftsViewModel list, long id)
        {
            // The details count as loaded once RequestType is no longer Unknown.
            Week(run, list.DateRangeViewModel, DayOf(run, id));
            run.Tap(Row(list, id).TapCommand);
            var details = run.Screen<AvailableShiftDetailsViewModel>();
            Assert.True(Phone.MainQueue.WaitUntil(() => details.RequestType != NordaTia.Models.Enums.ShiftRequestType.Unknown, TimeSpan.FromSeconds(10)));
            run.Settle();
            return details;
        }

        private static void Back(AppRun run, NordaTia.ViewModels.BaseNavigationPageViewModel page)
        {
            run.Tap(page.BackCommand);
            run.Screen<AvailableShiftsViewModel>();
        }

        private static FeedbackViewModel Feedback(AppRun run)
        {
            var feedback = run.Screen<FeedbackViewModel>();
            // Waits up to 5 s for the three metrics to load.
            Assert.True(Phone.MainQueue.WaitUntil(() => feedback.FeedbackMetricsSource.Count == 3, TimeSpan.FromSeconds(5)));
            return feedback;
        }

        private static DateTime DayOf(AppRun run, long shiftId)
        {
            // Only the date part of the shift's start is returned.
            lock (run.Server.State.Sync) return run.Server.State.Shift(shiftId).Start.Date;
        }

        private static NordaTia.Server.ShiftRequest Request(AppRun run, long shiftId)
        {
            // Null once the request has been removed or denied, which the tests check with
            // Assert.Null.
            lock (run.Server.State.Sync) return run.Server.State.Requests.GetValueOrDefault(shiftId);
        }

        private static List<NordaTia.Server.Worked> Worked(AppRun run, long emp)
        {
            // ToList copies the records while the lock is held.
            lock (run.Server.State.Sync) return run.Server.State.Worked.Where(w => w.Emp == emp).ToList();
        }

        private static NordaTia.Server.Employee Employee(AppRun run, long id)
        {
            lock (run.Server.State.Sync) return run.Server.State.Emp(id);
        }

        private static int?[] Metrics(AppRun run, NordaTia.Server.Worked w)
        {
            // Values ordered by MetricId, for example { 3, 1, 0 } after Happy, Sad and nothing.
            lock (run.Server.State.Sync) return w.Feedback.OrderBy(f => f.MetricId).Select(f => f.MetricValue).ToArray();
        }

        /// <summary>The texts of the page's labels that are shown (their own visibility and their parents').</summary>
        private static List<string> Texts(Page page)
        {
            // Runs on the main queue; AppRun.Shown limits the result to labels that are visible,
            // and empty texts are dropped.
            return Phone.MainQueue.Invoke(() => AppRun.Shown(page).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToList());
        }

        /// <summary>
        /// The toasts put on the page. A toast stays 3 s and the app settles only once it has gone,
        /// so they are caught as they are added.
        /// </summary>
        private sealed class ToastWatch
        {
            /// <summary>
            /// A concurrent queue, because the handler runs on the main queue while the test thread
            /// reads.
            /// </summary>
            private readonly ConcurrentQueue<string> _seen = new ConcurrentQueue<string>();

            public ToastWatch(Page page)
            {
                // DescendantAdded fires for every element added anywhere under the page; only
                // ToastView elements are recorded.
                Phone.MainQueue.Invoke(() => page.DescendantAdded += (sender, e) =>
                {
                    if (e.Element is ToastView toast)
                        _seen.Enqueue(string.Join("|", AppRun.Shown(toast).OfType<Label>().Select(l => l.Text)));
                });
            }

            /// <summary>
            /// A snapshot, taken at the moment of reading.
            /// </summary>
            public IReadOnlyList<string> Seen => _seen.ToArray();

            /// <summary>
            /// Null until a toast has been seen.
            /// </summary>
            public string Last => _seen.LastOrDefault();
        }
    }
}

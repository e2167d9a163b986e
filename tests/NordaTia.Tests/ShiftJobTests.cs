using System;
using System.Collections.Generic;
using System.Linq;
using Common.UI.CustomControls;
using NordaTia.Resources.Multilingual;
using NordaTia.Server;
using NordaTia.StandIns;
using NordaTia.ViewModels.CoWorkers;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.Offer;
using NordaTia.ViewModels.ShiftDetails;
using NordaTia.ViewModels.ShiftNotes;
using NordaTia.ViewModels.Swap;
using NordaTia.Views.MySchedule;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    /// <summary>
    /// The schedule and shift jobs as anna does them after logging in: My Schedule, shift details,
    /// co-workers, shift notes, offer, take back and swap.
    /// </summary>
    public class ShiftJobTests
    {
        /// <summary>
        /// Employee ids from the seed. The literal 1002 used below names a third seeded employee.
        /// </summary>
        private const long Anna = 1001, Maria = 1003;

        [Fact]
        public void MyScheduleShowsTheWeeksShiftsAndTheArrowsMoveTheWeek()
        {
            // Start, unlike LoggedIn, leaves entering the server address and logging in to
            // OpenMySchedule.
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var state = run.Server.State;

            var range = vm.DateRangeViewModel;
            Assert.True(range.InDate <= DateTime.Today && DateTime.Today <= range.OutDate);
            // The seeded company's weeks begin on Monday, so the range that holds today opens on a
            // Monday.
            Assert.Equal(DayOfWeek.Monday, range.InDate.DayOfWeek);
            ShowsWeek(run, vm, state);

            // The shared shift cell shows the row's position and station.
            var row = vm.Items.SelectMany(g => g).OfType<ShiftItemViewModel>().First(r => r.Model.Id > 0);
            // The row is the first one with a positive model Id, the same filter ShowsWeek uses to
            // pick shift ids. The cell is created inside MainQueue.Invoke like every other element
            // these tests build or read.
            var cell = Phone.MainQueue.Invoke(() => new ShiftItemCell { BindingContext = row });
            Assert.Contains("Barista", Texts(cell.View));
            Assert.Contains("Bar", Texts(cell.View));

            var thisWeek = range.InDate;
            // The predicate waits until the range has moved exactly one week and no group from the
            // previous week is left. Only then does ShowsWeek compare the list with the server.
            Tap(run, range.NextCommand, () => vm.Items != null && range.InDate == thisWeek.AddDays(7) && vm.Items.All(g => g.Date >= range.InDate));
            ShowsWeek(run, vm, state);

            // Two weeks back there are no shifts: the list is empty and says so.
            Tap(run, range.PrevCommand, () => range.InDate == thisWeek);
            // Each Prev tap is awaited on its own. Fourteen days back lies before the seeded
            // shifts, so the third tap leaves an empty list.
            Tap(run, range.PrevCommand, () => range.InDate == thisWeek.AddDays(-7) && vm.Items.All(g => g.Date < thisWeek));
            Tap(run, range.PrevCommand, () => range.InDate == thisWeek.AddDays(-14) && vm.Items.Count == 0);
            // An empty week sets TotalHours to an empty string rather than to a zero total.
            Assert.Equal(string.Empty, vm.TotalHours);
            Assert.Contains(Labels.NoScheduledShifts, VisibleTexts(run.Page));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void TappingAShiftOpensItsDetailsAndTheCoworkersOnIt()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            // ShowWeekOf pages forward until the chosen shift's row is in the list.
            var shift = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(run.Server.State));

            run.Tap(Row(vm, shift.Id).TapCommand);
            var details = run.Screen<ShiftDetailsViewModel>();
            var texts = VisibleTexts(run.Page);
            // The details page shows location, long date, position and station as separate labels.
            // The date uses the current culture's day and month names.
            Assert.Contains("Harbour Café", texts);
            Assert.Contains(shift.Start.ToString("dddd, MMMM dd"), texts);
            Assert.Contains("Barista", texts);
            Assert.Contains("Bar", texts);
            // A free future shift offers Offer and Swap but not Take back.
            Assert.True(details.IsOfferButtonVisible && details.IsSwapButtonVisible && !details.IsTakeBackButtonVisible);

            // Co-workers: See details.
            run.Tap(InfoRow(run.Page, Labels.CoWorkers).Command);
            var coworkers = run.Screen<CoworkersViewModel>();
            var state = run.Server.State;
            // Expected On list: the names of everyone on another assigned shift that day, sorted.
            // Shifts with Emp 0 are left out, and so is the tapped shift itself.
            var working = state.Shifts.Where(s => s.Start.Date == shift.Start.Date && s.Emp != 0 && s.Id != shift.Id).Select(s => state.Emp(s.Emp).Name).OrderBy(n => n).ToList();
            Assert.Equal(working, coworkers.EmployeeItems.Cast<CoworkerShiftItemViewModel>().Select(x => x.Name).ToList());
            // ModeItems[1] is the second tab. Selecting it switches EmployeeItems to
            // CoworkerItemViewModel entries, as the cast below requires.
            run.Do(() => coworkers.ModeItems[1].IsSelected = true);
            // Expected Off list: every employee other than Anna whose name is missing from the
            // working list, sorted.
            var off = state.Employees.Where(e => e.Id != Anna && !working.Contains(e.Name)).Select(e => e.Name).OrderBy(n => n).ToList();
            Assert.Equal(off, coworkers.EmployeeItems.Cast<CoworkerItemViewModel>().Select(x => x.Name).ToList());
        }

        [Fact]
        public void TheCoworkersSwipeOnADayWhenEveryoneWorksShowsNoCoworkersOff()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);

            // Today every employee works (seed), so nobody is off.
            var today = run.Server.State.Shifts.Single(s => s.Emp == Anna && s.Day == 0);
            // LeftAction is the row's swipe action that leads straight to the co-workers page.
            run.Tap(Row(vm, today.Id).LeftAction.Command);
            var coworkers = run.Screen<CoworkersViewModel>();
            // The seed gives all three other employees a shift today, so the On list has three
            // entries and Off has none.
            Assert.Equal(3, coworkers.EmployeeItems.Count);
            run.Do(() => coworkers.ModeItems[1].IsSelected = true);
            Assert.Empty(coworkers.EmployeeItems);
            Assert.Contains("No coworkers Off", VisibleTexts(run.Page));
        }

        [Fact]
        public void TheNotesIconShowsTheDaysNotesAndSaysWhenTheyWereRemoved()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            // Besides today, only yesterday may carry notes within the shown week.
            var group = vm.Items.Single(g => g.Date == DateTime.Today);
            Assert.True(group.HasNotes);
            Assert.DoesNotContain(vm.Items, g => g.HasNotes && g.Date != DateTime.Today && g.Date != DateTime.Today.AddDays(-1));

            run.Tap(group.OpenShiftNotesDetailsCommand);
            var notes = run.Screen<ShiftNotesViewModel>();
            // The notes page mixes group headers and note rows in one source, and today holds
            // exactly one note.
            var note = notes.ShiftNotesDatesSource.OfType<ShiftNoteViewModel>().Single();
            Assert.Equal("Delivery", note.Subject);
            Assert.Equal("Milk and bean delivery at 7:00, please check the order.", note.MessageText);
            Assert.Equal("Harbour Café", note.LocationName);
            // SentBy joins the sender's name with the send date in the culture's short date
            // format.
            Assert.Equal("Sent by Erik Sand on " + DateTime.Today.ToShortDateString(), note.SentBy);
            Assert.Equal(DateTime.Today, notes.ShiftNotesDatesSource.OfType<ShiftNotesGroupViewModel>().Single().BusinessDate);
            run.Tap(notes.BackCommand);
            vm = run.Screen<MyScheduleViewModel>();

            // A manager takes today's note away before the next tap.
            lock (run.Server.State.Sync)
                run.Server.State.Notes.RemoveAll(n => n.Date == DateTime.Today);
            // The group still shows HasNotes from the earlier load. Tapping it fetches the notes
            // again, finds none, raises the alert, and the list then clears the flag.
            run.Tap(vm.Items.Single(g => g.Date == DateTime.Today).OpenShiftNotesDetailsCommand);
            Assert.Equal("You will no longer see notes for this shift.", run.LastAlert.Message);
            Until(() => !vm.Items.Single(g => g.Date == DateTime.Today).HasNotes);
            // After the alert, My Schedule stays in front instead of an empty notes page opening.
            run.Screen<MyScheduleViewModel>();
        }

        [Fact]
        public void OfferingAShiftWithAMessageKeeps125CharactersAndShowsItOffered()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var shift = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(run.Server.State));

            // Hooked before the offer, so the success toast is caught when the flow returns to
            // this same page.
            var toasts = Toasts(run.Page);
            var row = Row(vm, shift.Id);
            run.Tap(row.RightActions.Single(a => a.Command == row.OfferCommand).Command);
            var offer = run.Screen<OfferViewModel>();
            Assert.Contains("Barista", VisibleTexts(run.Page));
            // Ten copies of an 18-character phrase give 180 characters, which is over the 125 that
            // the offer keeps.
            var typed = string.Concat(Enumerable.Repeat("Can anyone cover? ", 10));
            Phone.Type(Field<Editor>(run.Page), typed);
            // The view model holds only the first 125 characters of what was typed.
            Assert.Equal(typed.Substring(0, 125), offer.Message);
            run.Tap(offer.SubmitCommand);

            vm = run.Screen<MyScheduleViewModel>();
            Until(() => toasts.Contains(Labels.OfferSuccess));
            // The list reloads after the offer and rebuilds its rows, so the row is looked up
            // again instead of reusing the old one.
            Until(() => Row(vm, shift.Id).Model.DisplayTakeBackButton);
            row = Row(vm, shift.Id);
            Assert.NotNull(row.ShiftImageSource);
            // An offered row's swipe holds a single action, Take back.
            Assert.Equal(new[] { Labels.TakeBack }, row.RightActions.Select(a => a.Text));
            var request = run.Server.State.Requests[shift.Id];
            // An offer stores request type 1 with the creator and the cut message, and the shift's
            // status becomes 3.
            Assert.Equal((1, Anna, typed.Substring(0, 125)), (request.Type, request.Creator, request.Message));
            Assert.Equal(3, shift.Status);
        }

        [Fact]
        public void OfferingFromShiftDetailsWithoutAMessageSendsNoneAndDetailsTakeItBack()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var shift = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(run.Server.State));
            run.Tap(Row(vm, shift.Id).TapCommand);
            // The pending bar is absent before the offer, so its presence later shows that the
            // offer added it.
            Assert.DoesNotContain(Labels.PickUpPending, VisibleTexts(run.Page));
            run.Tap(run.Screen<ShiftDetailsViewModel>().OfferCommand);
            run.Tap(run.Screen<OfferViewModel>().SubmitCommand);

            // The details page is skipped on the way back.
            vm = run.Screen<MyScheduleViewModel>();
            // An untouched editor sends no message, and both null and empty count as none.
            Assert.True(string.IsNullOrEmpty(run.Server.State.Requests[shift.Id].Message));
            Until(() => Row(vm, shift.Id).Model.DisplayTakeBackButton);

            // The offered shift's details: the pending bar and only Take back.
            var toasts = Toasts(run.Page);
            run.Tap(Row(vm, shift.Id).TapCommand);
            var details = run.Screen<ShiftDetailsViewModel>();
            Assert.Contains(Labels.PickUpPending, VisibleTexts(run.Page));
            Assert.True(!details.IsOfferButtonVisible && !details.IsSwapButtonVisible && details.IsTakeBackButtonVisible);
            run.Tap(details.TakeBackCommand);
            // With no reply queued, the confirmation is answered Continue. The Cancel test further
            // down relies on the same default.
            Assert.Equal((Labels.TakeBackTitle, "Continue"), (run.LastAlert.Title, run.LastAlert.Answer));
            vm = run.Screen<MyScheduleViewModel>();
            Until(() => toasts.Contains(Labels.TakeBackSuccess));
            // Taking back returns the status to 0, the value FutureShiftWithCoworkerOff requires
            // of a free shift.
            Assert.Equal(0, shift.Status);
        }

        [Fact]
        public void CancelOnTheSwapPageLeavesTheFlowWithoutARequest()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var state = run.Server.State;
            var mine = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(state));
            run.Tap(Row(vm, mine.Id).SwapCommand);
            var with = run.Screen<SwapWithViewModel>();
            // Employee 1002 is the swap partner here, because this test checks only that nothing
            // gets stored.
            run.Tap(with.SelectEmployeeCommand, with.Items.Single(e => e.Id == 1002));
            var forShift = run.Screen<SwapForShiftViewModel>();
            Until(() => forShift.Items != null);
            var range = forShift.DateRangeViewModel;
            // The partner may have no shifts in the current week. Next is tapped one awaited week
            // at a time until a row with a positive id appears.
            while (!forShift.Items.SelectMany(g => g).Any(i => i.Model.Id > 0))
            {
                var week = range.InDate;
                Tap(run, range.NextCommand, () => range.InDate == week.AddDays(7) && forShift.Items.All(g => g.Date >= range.InDate));
            }
            run.Tap(forShift.OnItemTapCommand, forShift.Items.SelectMany(g => g).First(i => i.Model.Id > 0));

            // Back on the final swap step leaves the whole flow and returns to My Schedule, not to
            // the previous step.
            run.Tap(run.Screen<SwapViewModel>().BackCommand);
            run.Screen<MyScheduleViewModel>();
            // Leaving the flow stores no request, and the shift keeps status 0.
            Assert.False(state.Requests.ContainsKey(mine.Id));
            Assert.Equal(0, mine.Status);
        }

        [Fact]
        public void TakingBackAnOfferedShiftAsksFirstAndCancelKeepsTheOffer()
        {
            using var run = AppRun.Start();
            var state = run.Server.State;
            var shift = FutureShiftWithCoworkerOff(state);
            // Anna offered it earlier.
            lock (state.Sync)
            {
                // Written straight into the state under Sync before the app loads, so the first
                // list already shows the shift as offered.
                state.Requests[shift.Id] = new ShiftRequest { Shift = shift.Id, Type = 1, Creator = Anna };
                shift.Status = 3;
            }
            var vm = OpenMySchedule(run);
            ShowWeekOf(run, vm, shift);
            var toasts = Toasts(run.Page);
            var row = Row(vm, shift.Id);
            var takeBack = row.RightActions.Single(a => a.Text == Labels.TakeBack);

            // Replies supplies the answer to the next alert. Cancel must leave the status at 3,
            // keep the request, and leave the list not loading.
            Phone.Screen.Replies.Enqueue("Cancel");
            run.Tap(takeBack.Command, takeBack.CommandParameter);
            Assert.Equal((Labels.TakeBackTitle, Labels.OfferedShiftWarning), (run.LastAlert.Title, run.LastAlert.Message));
            Assert.Equal("Cancel", run.LastAlert.Answer);
            Assert.Equal(3, shift.Status);
            Assert.True(state.Requests.ContainsKey(shift.Id));
            Assert.False(vm.IsLoading);

            // The reply queue is empty again, so this confirmation is answered Continue and the
            // take back goes ahead.
            run.Tap(takeBack.Command, takeBack.CommandParameter);
            Assert.Equal("Continue", run.LastAlert.Answer);
            Until(() => toasts.Contains(Labels.TakeBackSuccess));
            Until(() => Row(vm, shift.Id).Model.DisplayOfferButton);
            Assert.Equal(0, shift.Status);
            Assert.False(state.Requests.ContainsKey(shift.Id));
        }

        [Fact]
        public void SwappingInThreeStepsStoresTheRequestAndBothShiftsShowIt()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var state = run.Server.State;
            var mine = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(state));

            var toasts = Toasts(run.Page);
            var row = Row(vm, mine.Id);
            run.Tap(row.RightActions.Single(a => a.Command == row.SwapCommand).Command);
            var with = run.Screen<SwapWithViewModel>();
            // The candidates are every employee except the logged-in one. They are sorted here
            // because the list's own order is not asserted.
            Assert.Equal(new[] { "Erik Sand", "Jonas Lind", "Maria Holm" }, with.Items.Select(e => e.Name).OrderBy(n => n));
            var maria = with.Items.Single(e => e.Id == Maria);
            // ShiftCount equals the employee's shifts with status 0 that start after now.
            Assert.Equal(state.Shifts.Count(s => s.Emp == Maria && s.Status == 0 && s.Start > DateTime.Now), maria.ShiftCount);

            run.Tap(with.SelectEmployeeCommand, maria);
            var forShift = run.Screen<SwapForShiftViewModel>();
            Until(() => forShift.Items != null);
            var range = forShift.DateRangeViewModel;
            Assert.True(range.InDate <= DateTime.Today && DateTime.Today <= range.OutDate);

            // No past weeks: the left arrow is off and a tap on it does nothing.
            Assert.False(range.IsLeftArrowEnabled);
            run.Tap(range.PrevCommand);
            Assert.True(range.InDate <= DateTime.Today);
            // Only SwapShiftItemViewModel rows with a positive id are candidate shifts. The loop
            // below pages forward until one appears.
            var items = forShift.Items.SelectMany(g => g).OfType<SwapShiftItemViewModel>().Where(i => i.Model.Id > 0).ToList();
            while (items.Count == 0)
            {
                var week = range.InDate;
                Tap(run, range.NextCommand, () => range.InDate == week.AddDays(7) && forShift.Items.All(g => g.Date >= range.InDate));
                items = forShift.Items.SelectMany(g => g).OfType<SwapShiftItemViewModel>().Where(i => i.Model.Id > 0).ToList();
            }
            // Every candidate shift belongs to the chosen partner.
            Assert.All(items, i => Assert.Equal(Maria, state.Shift(i.Model.Id).Emp));
            var theirs = state.Shift(items[0].Model.Id);

            run.Tap(forShift.OnItemTapCommand, items[0]);
            var swap = run.Screen<SwapViewModel>();
            var texts = VisibleTexts(run.Page);
            Assert.Contains(theirs.Station, texts);
            Assert.Contains(mine.Station, texts);
            Phone.Type(Field<Editor>(run.Page), "Could you take my shift?");
            run.Tap(swap.SubmitCommand);

            vm = run.Screen<MyScheduleViewModel>();
            Until(() => toasts.Contains(Labels.SwapSuccess));
            var request = state.Requests[mine.Id];
            // A swap stores request type 3, with With naming the partner's shift.
            Assert.Equal((3, Anna, theirs.Id, "Could you take my shift?"), (request.Type, request.Creator, request.With, request.Message));
            Until(() => Row(vm, mine.Id).Model.DisplayTakeBackButton);
            // The model's status enum reads PendingSwap for the shift that was sent.
            Assert.Equal(NordaTia.Models.Enums.ShiftStatus.PendingSwap, Row(vm, mine.Id).Model.Status);
            // Maria sees it among her available shifts as a swap asked of her.
            Assert.Contains(Routes.AvailableFor(state, state.Emp(Maria)), r => r.Shift == mine.Id && r.With == theirs.Id);
        }

        [Fact]
        public void OfferingAndTakingBackFromTheMyTimeCalendarToastThere()
        {
            using var run = AppRun.Start();
            // The schedule is opened only to complete the login. The offer and the take back
            // happen in My Time.
            OpenMySchedule(run);
            var state = run.Server.State;
            var shift = FutureShiftWithCoworkerOff(state);
            // OpenCalendar moves the calendar to the shift's month, so its day cell exists.
            var calendar = OpenCalendar(run, shift.Start.Date);
            var toasts = Toasts(run.Page);

            run.Tap(Day(calendar, shift.Start.Date).DayTapCommand);
            // The tapped day holds exactly one shift row, the chosen shift.
            var row = calendar.SelectedDayViewModel.Items.OfType<NordaTia.ViewModels.MyTime.ShiftItemViewModel>().Single();
            Assert.Equal(shift.Id, row.Model.Id);
            // The offer action is located by its green color.
            run.Tap(row.RightActions.Single(a => a.Color == NordaTia.Resources.AppResources.Colors.AppColors.Green).Command);
            run.Tap(run.Screen<OfferViewModel>().SubmitCommand);

            run.Screen<NordaTia.ViewModels.MyTime.MyTimeViewModel>();
            Until(() => toasts.Contains(Labels.OfferSuccess));
            Assert.Equal(3, shift.Status);
            NordaTia.ViewModels.MyTime.ShiftItemViewModel Offered() =>
                calendar.SelectedDayViewModel.Items.OfType<NordaTia.ViewModels.MyTime.ShiftItemViewModel>().Single(r => r.Model.DisplayTakeBackButton);
            // Offered() throws InvalidOperationException until exactly one row shows Take back.
            // Until treats that as false and keeps polling.
            Until(() => Offered() != null);

            var takeBack = Offered().RightActions.Single(a => a.Text == Labels.TakeBack);
            run.Tap(takeBack.Command, takeBack.CommandParameter);
            Assert.Equal(Labels.TakeBackTitle, run.LastAlert.Title);
            Until(() => toasts.Contains(Labels.TakeBackSuccess));
            Assert.Equal(0, shift.Status);
        }

        // ---- rules and error paths the jobs rest on ----

        [Fact]
        public void ShiftDetailsOfAShiftNoLongerMineAlertAndCloseAndTheListDropsIt()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var state = run.Server.State;
            var shift = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(state));
            // The manager gives the shift to Jonas while the list is open.
            lock (state.Sync)
                shift.Emp = 1002;

            // The list still holds the stale row. Opening its details finds that the shift has
            // changed owner, so an alert is shown and the flow returns.
            run.Tap(Row(vm, shift.Id).TapCommand);
            Assert.Equal((Labels.Alert, Labels.YourScheduleChangedError), (run.LastAlert.Title, run.LastAlert.Message));
            vm = run.Screen<MyScheduleViewModel>();
            // After the alert, the list reloads without the shift.
            Until(() => vm.Items.SelectMany(g => g).All(r => r.Model.Id != shift.Id));
        }

        [Fact]
        public void TakingBackAnOfferTheManagerApprovedMeanwhileAlertsAndReloads()
        {
            using var run = AppRun.Start();
            var state = run.Server.State;
            var shift = FutureShiftWithCoworkerOff(state);
            lock (state.Sync)
            {
                // Requesters holds employee 1002, so ApproveRequest has someone to give the shift
                // to.
                state.Requests[shift.Id] = new ShiftRequest { Shift = shift.Id, Type = 1, Creator = Anna, Requesters = { 1002 } };
                shift.Status = 3;
            }
            var vm = OpenMySchedule(run);
            ShowWeekOf(run, vm, shift);
            var toasts = Toasts(run.Page);
            var takeBack = Row(vm, shift.Id).RightActions.Single(a => a.Text == Labels.TakeBack);
            // The approval comes after the Take back action was read, so the tap acts on data that
            // is no longer current.
            Assert.True(state.ApproveRequest(shift.Id));

            run.Tap(takeBack.Command, takeBack.CommandParameter);
            Assert.Equal((Labels.Alert, Labels.YourScheduleChangedError), (run.LastAlert.Title, run.LastAlert.Message));
            Until(() => vm.Items.SelectMany(g => g).All(r => r.Model.Id != shift.Id));
            // The failed take back shows no success toast, and the shift stays with the approved
            // requester.
            Assert.DoesNotContain(Labels.TakeBackSuccess, toasts);
            Assert.Equal(1002, shift.Emp);
        }

        [Fact]
        public void OfferingAShiftAlreadyOfferedElsewhereAlertsAndClosesWithoutAToast()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var state = run.Server.State;
            var shift = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(state));
            var toasts = Toasts(run.Page);
            run.Tap(Row(vm, shift.Id).OfferCommand);
            var offer = run.Screen<OfferViewModel>();
            // Anna offered it from another phone meanwhile.
            lock (state.Sync)
            {
                // A request whose message is "first" appears after the offer page opened. Submit
                // must fail rather than overwrite it.
                state.Requests[shift.Id] = new ShiftRequest { Shift = shift.Id, Type = 1, Creator = Anna, Message = "first" };
                shift.Status = 3;
            }

            Phone.Type(Field<Editor>(run.Page), "second");
            run.Tap(offer.SubmitCommand);
            Assert.Equal((Labels.Alert, Labels.ScheduleChangedError), (run.LastAlert.Title, run.LastAlert.Message));
            vm = run.Screen<MyScheduleViewModel>();
            // The stored message is still the first one, and the typed text went nowhere.
            Assert.Equal("first", state.Requests[shift.Id].Message);
            Assert.DoesNotContain(Labels.OfferSuccess, toasts);
        }

        [Fact]
        public void SwappingForAShiftTakenMeanwhileAlertsAndLeavesTheFlow()
        {
            using var run = AppRun.Start();
            var vm = OpenMySchedule(run);
            var state = run.Server.State;
            var mine = ShowWeekOf(run, vm, FutureShiftWithCoworkerOff(state));
            run.Tap(Row(vm, mine.Id).SwapCommand);
            var with = run.Screen<SwapWithViewModel>();
            run.Tap(with.SelectEmployeeCommand, with.Items.Single(e => e.Id == Maria));
            var forShift = run.Screen<SwapForShiftViewModel>();
            Until(() => forShift.Items != null);
            var range = forShift.DateRangeViewModel;
            while (!forShift.Items.SelectMany(g => g).Any(i => i.Model.Id > 0))
            {
                var week = range.InDate;
                Tap(run, range.NextCommand, () => range.InDate == week.AddDays(7) && forShift.Items.All(g => g.Date >= range.InDate));
            }
            var item = forShift.Items.SelectMany(g => g).First(i => i.Model.Id > 0);
            run.Tap(forShift.OnItemTapCommand, item);
            var swap = run.Screen<SwapViewModel>();
            // Maria offers that shift before Anna sends.
            lock (state.Sync)
                state.Shift(item.Model.Id).Status = 3;

            // Status 3 on the partner's shift makes the submit fail with the schedule-changed
            // alert.
            run.Tap(swap.SubmitCommand);
            Assert.Equal((Labels.Alert, Labels.ScheduleChangedError), (run.LastAlert.Title, run.LastAlert.Message));
            run.Screen<MyScheduleViewModel>();
            // A failed swap stores nothing, and the sender's shift stays free.
            Assert.False(state.Requests.ContainsKey(mine.Id));
            Assert.Equal(0, mine.Status);
        }

        /// <summary>
        /// Each row gives the input subject and text, then the shown subject, whether it is gray,
        /// the shown text, and whether it is gray. Whitespace-only input counts as blank.
        /// </summary>
        [Theory]
        [InlineData("Delivery", "Milk at 7", "Delivery", false, "Milk at 7", false)]
        [InlineData("  ", "Milk at 7", "No Subject", true, "Milk at 7", false)]
        [InlineData("Delivery", " ", "Delivery", false, "No shift notes are available", true)]
        public void ABlankNoteSubjectOrTextShowsItsPlaceholderInGray(string subject, string text, string shownSubject, bool graySubject, string shownText, bool grayText)
        {
            Phone.Install();
            var note = new NordaTia.Models.ShiftNotes.ShiftNoteModel
            {
                BusinessDate = "2026-03-02", LocationName = "Harbour Café", Subject = subject, MessageText = text,
                SenderName = "Erik Sand", SendDateTime = new DateTimeOffset(2026, 3, 2, 6, 0, 0, TimeSpan.Zero)
            };

            // GetShiftNotesGroups returns group headers and note rows together, and the single
            // note row is picked out.
            var shown = NordaTia.Infrastructure.Helpers.ShiftNotesHelper.GetShiftNotesGroups(new[] { note }).OfType<ShiftNoteViewModel>().Single();

            Assert.Equal((shownSubject, shownText), (shown.Subject, shown.MessageText));
            var gray = NordaTia.Resources.AppResources.Colors.AppColors.Gray;
            // Gray text marks a placeholder, while a real subject or text keeps its normal color.
            Assert.Equal((graySubject, grayText), (shown.SubjectStyle.Text == gray, shown.MessageStyle.Text == gray));
        }

        // ---- helpers ----

        private static MyScheduleViewModel OpenMySchedule(AppRun run)
        {
            // A fresh start asks for the server address before the login page.
            run.EnterServerAddress();
            run.LogIn();
            var vm = run.Screen<MyScheduleViewModel>();
            // Items stays null until the first load finishes, so callers can read it safely once
            // this returns.
            Until(() => vm.Items != null);
            return vm;
        }

        /// <summary>Anna's first shift from tomorrow on, on a day when someone is off.</summary>
        private static Shift FutureShiftWithCoworkerOff(ServerState state) =>
            state.Shifts.Where(s => s.Emp == Anna && s.Start.Date > DateTime.Today && s.Status == 0)
                .First(s => state.Shifts.Count(x => x.Start.Date == s.Start.Date && x.Emp != 0) < state.Employees.Count);

        /// <summary>Taps the right arrow until the shift's week is shown.</summary>
        private static Shift ShowWeekOf(AppRun run, MyScheduleViewModel vm, Shift shift)
        {
            // The range is the live object the page updates, so the loop condition sees each new
            // week.
            var range = vm.DateRangeViewModel;
            // Paging goes forward only, so the shift must not lie before the shown week.
            while (shift.Start.Date > range.OutDate)
            {
                var week = range.InDate;
                Tap(run, range.NextCommand, () => range.InDate == week.AddDays(7) && vm.Items.All(g => g.Date >= range.InDate));
            }
            // Paging ends at the right week, but the row may still be loading, so the wait checks
            // for its id.
            Until(() => vm.Items.Any(g => g.Any(r => r.Model.Id == shift.Id)));
            return shift;
        }

        /// <summary>
        /// Compares the week in front with the server: the same days, the same shift ids in order,
        /// the hours total, the location header, and the labels actually shown.
        /// </summary>
        private static void ShowsWeek(AppRun run, MyScheduleViewModel vm, ServerState state)
        {
            var range = vm.DateRangeViewModel;
            var shifts = state.Shifts.Where(s => s.Emp == Anna && s.Start.Date >= range.InDate && s.Start.Date <= range.OutDate).ToList();
            Assert.NotEmpty(shifts);
            Assert.Equal(shifts.Select(s => s.Start.Date), vm.Items.Select(g => g.Date));
            Assert.Equal(shifts.Select(s => s.Id), vm.Items.SelectMany(g => g).Select(r => r.Model.Id).Where(id => id > 0));
            // Every seeded shift counts 8 hours, so three shifts give 24, formatted by
            // ToNumberString after the TotalHours label.
            Assert.Equal($"{Labels.TotalHours} {Common.Infrastructure.Extensions.NumberExtensions.ToNumberString(8.0 * shifts.Count)}", vm.TotalHours);
            Assert.Equal("Harbour Café", vm.LocationName);
            Assert.True(vm.IsLocationHeaderVisible);
            // The range text starts with the month abbreviation and the day number of its first
            // date.
            Assert.StartsWith($"{range.InDate:MMM} {range.InDate.Day}", range.DateRange);
            var texts = VisibleTexts(run.Page);
            Assert.Contains(range.DateRange, texts);
            Assert.Contains(vm.TotalHours, texts);
            Assert.DoesNotContain(Labels.NoScheduledShifts, texts);
            // The refresh label must carry a time after its prefix, not just the prefix.
            Assert.Contains(texts, t => t.StartsWith("Refreshed at ") && t.Length > "Refreshed at ".Length);
        }

        /// <summary>Taps "My Time" in the side menu and moves its calendar to the date's month.</summary>
        private static NordaTia.ViewModels.MyTime.Calendar.CalendarTabViewModel OpenCalendar(AppRun run, DateTime date)
        {
            // The flyout is the shown page bound to MasterPageViewModel, and its first ListView
            // holds the menu options.
            var master = Phone.Screen.ShownPages.First(p => p.BindingContext is NordaTia.ViewModels.Master.MasterPageViewModel);
            var menu = Tree(master).OfType<ListView>().First();
            var items = ((NordaTia.ViewModels.Master.MasterPageViewModel)master.BindingContext).Options;
            // ClassId locates the My Time option, whose position in Options is the row index to
            // tap.
            var index = items.IndexOf(items.First(i => i.ClassId == "MenuItem_MyTime"));
            System.Threading.Thread.Sleep(350);
            // NotifyRowTapped raises the list's row tap for that index, so the menu's own
            // selection handling runs.
            run.Do(() => menu.NotifyRowTapped(index, null));
            var myTime = run.Screen<NordaTia.ViewModels.MyTime.MyTimeViewModel>();
            var calendar = (NordaTia.ViewModels.MyTime.Calendar.CalendarTabViewModel)myTime.TabViewModels[NordaTia.ViewModels.MyTime.MyTimeViewModel.ViewMode.Calendar];
            // The calendar tab loads asynchronously, so the wait covers both the end of loading
            // and the presence of a month view.
            Until(() => !calendar.IsLoading && calendar.CurrentMonthViewModel != null);
            // The arrow is tapped only once, so the date may lie at most one month after the
            // selected month.
            if (calendar.SelectedDate.Month != date.Month)
            {
                // The month selector's right arrow.
                var arrow = Tree(run.Page).OfType<NordaTia.CustomControls.DateSelector>().First().Children.OfType<ContentView>().Last();
                // The last ContentView child of the first DateSelector is the right arrow, and its
                // first gesture recognizer carries the command.
                run.Tap(((TapGestureRecognizer)arrow.GestureRecognizers[0]).Command);
                Until(() => calendar.SelectedDate.Month == date.Month && !calendar.IsLoading && calendar.CurrentMonthViewModel != null);
                // Settle runs after the new month has loaded, before any of its days is tapped.
                run.Settle();
            }
            return calendar;
        }

        /// <summary>
        /// Week header cells and hidden filler days are excluded, so exactly one cell matches a
        /// date.
        /// </summary>
        private static NordaTia.ViewModels.Calendar.CalendarDayViewModel Day(NordaTia.ViewModels.MyTime.Calendar.CalendarTabViewModel calendar, DateTime date) =>
            calendar.CurrentMonthViewModel.CalendarWeeksViewModels.SelectMany(week => week.DayViewModels)
                .Single(day => !day.IsWeekHeader && day.IsVisible && day.Date == date);

        /// <summary>
        /// Single throws while the shift has no row or a duplicate one. Callers inside Until treat
        /// that as not yet.
        /// </summary>
        private static ShiftItemViewModel Row(MyScheduleViewModel vm, long id) =>
            vm.Items.SelectMany(g => g).OfType<ShiftItemViewModel>().Single(r => r.Model.Id == id);

        /// <summary>A tap whose work runs off the main thread (the week arrows): waits for the condition.</summary>
        private static void Tap(AppRun run, System.Windows.Input.ICommand command, Func<bool> done)
        {
            // The command's work continues off the main thread. Until waits for its visible
            // effect, and Settle follows before the next step.
            run.Tap(command);
            Until(done);
            run.Settle();
        }

        /// <summary>
        /// Polls on the main queue for up to 20 seconds. Null references and
        /// InvalidOperationException from Single or First while lists reload count as not yet.
        /// </summary>
        private static void Until(Func<bool> condition) =>
            Assert.True(Phone.MainQueue.WaitUntil(() =>
            {
                try { return condition(); }
                catch (NullReferenceException) { return false; }
                catch (InvalidOperationException) { return false; }
            }, TimeSpan.FromSeconds(20)), "timed out");

        /// <summary>
        /// Walks the logical tree depth first, parent before children. Each child list is copied
        /// first, so changes made during the walk do not break the enumeration.
        /// </summary>
        private static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var e in Tree(child))
                    yield return e;
        }

        /// <summary>
        /// An element counts as shown only if neither it nor any ancestor VisualElement has
        /// IsVisible set to false.
        /// </summary>
        private static bool Shown(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsVisible)
                    return false;
            return true;
        }

        /// <summary>
        /// Collects every label, hidden ones included, on the main queue. Null texts are dropped.
        /// </summary>
        private static List<string> Texts(Element root) => Phone.MainQueue.Invoke(() =>
            Tree(root).OfType<Label>().Select(l => l.Text).Where(t => t != null).ToList());

        /// <summary>
        /// Same as Texts, but only labels that Shown accepts are kept.
        /// </summary>
        private static List<string> VisibleTexts(Element root) => Phone.MainQueue.Invoke(() =>
            Tree(root).OfType<Label>().Where(Shown).Select(l => l.Text).Where(t => t != null).ToList());

        /// <summary>
        /// Exactly one visible input of the type must be on the page, because Single throws
        /// otherwise.
        /// </summary>
        private static T Field<T>(Page page) where T : InputView =>
            Phone.MainQueue.Invoke(() => Tree(page).OfType<T>().Single(Shown));

        /// <summary>
        /// Finds the first element bound to a ShiftInfoItemViewModel whose Label matches.
        /// </summary>
        private static NordaTia.ViewModels.Shared.Shifts.ShiftInfoItemViewModel InfoRow(Page page, string label) =>
            Phone.MainQueue.Invoke(() => Tree(page).OfType<BindableObject>().Select(b => b.BindingContext)
                .OfType<NordaTia.ViewModels.Shared.Shifts.ShiftInfoItemViewModel>().First(i => i.Label == label));

        /// <summary>The texts of the toasts shown on the page from now on (a toast stays 3 s).</summary>
        private static List<string> Toasts(Page page)
        {
            // The list fills in as toasts are added to the page's root layout. The page must be a
            // ContentPage whose Content is a Layout<View>, or the casts throw.
            var shown = new List<string>();
            Phone.MainQueue.Invoke(() => ((Layout<View>)((ContentPage)page).Content).ChildAdded += (sender, e) =>
            {
                // Every label text in the toast is recorded, so a match on Contains covers a toast
                // made of several labels.
                if (e.Element is ToastView toast)
                    shown.AddRange(Tree(toast).OfType<Label>().Select(l => l.Text));
            });
            return shown;
        }
    }
}

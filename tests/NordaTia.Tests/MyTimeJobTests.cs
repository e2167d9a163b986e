/*
 * Drives the My Time area end to end and checks the rules beneath it. MyTimeJobTests starts a
 * fresh run per test, logs in and opens My Time from the side menu. It then moves between the
 * calendar, availability and time-off tabs by tapping real elements found by walking the page's
 * logical tree. Picker changes go through Pick so throttled commands take them, and toasts are
 * gathered by WatchToasts attached before the action that shows them. Outcomes are checked on
 * run.Server.State, which some tests change in between to force a refusal. MyTimeRulesTests works
 * on the app started once and resets the shared calendar filter in its constructor, so the marker
 * rules see every entry type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.UI.CustomControls;
using NordaTia.CustomControls;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using NordaTia.Models.Shift;
using NordaTia.Resources.Multilingual;
using NordaTia.StandIns;
using NordaTia.ViewModels.Calendar;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MyTime;
using NordaTia.ViewModels.MyTime.Calendar;
using NordaTia.ViewModels.Availability;
using NordaTia.ViewModels.MyTime.AddAvailability;
using NordaTia.ViewModels.MyTime.Availability;
using NordaTia.ViewModels.MyTime.TimeOff;
using NordaTia.ViewModels.MyTime.TimeOffRequest;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    /// <summary>
    /// My Time (side menu): the calendar and a day's details, available time, default availability
    /// and time off, driven on the stand-in phone against the in-process stub server (anna's seed:
    /// not available all day at +3, pending available time 12:00-18:00 at +8, blackout at +10 and
    /// +11, shifts 08:00-16:00 on most days, time off approved +15..+17 and pending at +25).
    /// </summary>
    public class MyTimeJobTests
    {
        /// <summary>
        /// Read once when the class is initialised; all day offsets in the seed and in these tests
        /// count from it.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        [Fact]
        public void TheCalendarShowsEachMonthsMarkersAndTheTappedDaysDetails()
        {
            // AppRun.Start leaves the app logged out; OpenCalendar enters the server address and
            // logs in first.
            using var run = AppRun.Start();
            var calendar = OpenCalendar(run);

            // The calendar opens on today.
            Assert.Equal(Today, calendar.SelectedDate);
            GoToMonth(run, calendar, Today.AddDays(8));
            var notAvailable = Day(calendar, Today.AddDays(3));
            var partDay = Day(calendar, Today.AddDays(8));
            // +3 is all-day not available, with the shift as its only part-day marker. +8 is
            // available overall, with the pending part-day marker placed before the shift marker.
            Assert.Equal(AvailabilityType.NotAvailable.GetColor(), notAvailable.AllDayColor);
            Assert.Equal(new[] { AvailabilityType.Shift.GetColor() }, notAvailable.PartDayColors);
            Assert.Equal(AvailabilityType.Available.GetColor(), partDay.AllDayColor);
            Assert.Equal(new[] { AvailabilityType.AvailablePending.GetColor(), AvailabilityType.Shift.GetColor() }, partDay.PartDayColors);

            // Tapping a day makes it the selected day and fills the item list under the calendar.
            run.Tap(partDay.DayTapCommand);

            Assert.Equal(Today.AddDays(8), calendar.SelectedDayViewModel.Date);
            var items = calendar.SelectedDayViewModel.Items;
            var availability = Assert.Single(items.OfType<CalendarAvailabilityItemViewModel>());
            // The pending available time keeps its own hours, 12:00 and 18:00.
            Assert.Equal((AvailabilityType.AvailablePending, TimeSpan.FromHours(12), TimeSpan.FromHours(18)),
                (availability.AvailabilityType, availability.StartTime.Value, availability.EndTime.Value));
            // A section with no entries shows a text row instead.
            Assert.Contains(items.OfType<TextItemViewModel>(), text => text.Text == Labels.NoTimeOffRequests);
            Assert.Equal(TimeSpan.FromHours(8), Assert.Single(items.OfType<ShiftItemViewModel>()).Model.InTime.TimeOfDay);
            Assert.True(calendar.IsAddButtonVisible);

            // The nav bar's filter: with shifts unticked the days lose their shift marker.
            run.Tap(((Pages.MyTime.MyTimePage)run.Page).OpenFilterCommand);
            var filter = run.Screen<CalendarDetailsViewModel>();
            // Filter rows are matched by their model, the availability type. Unticking Shift and
            // saving removes shift markers from every day.
            run.Tap(filter.Items.Single(item => Equals(item.Model, AvailabilityType.Shift)).CheckCommand);
            run.Tap(filter.SaveCommand);
            run.Screen<MyTimeViewModel>();
            // Only the pending marker remains on +8, and +3 has no part-day marker left.
            Assert.Equal(new[] { AvailabilityType.AvailablePending.GetColor() }, Day(calendar, Today.AddDays(8)).PartDayColors);
            Assert.Empty(Day(calendar, Today.AddDays(3)).PartDayColors);

            // A blackout day: no "+" and the time-off section says so.
            GoToMonth(run, calendar, Today.AddDays(10));
            run.Tap(Day(calendar, Today.AddDays(10)).DayTapCommand);
            Assert.True(Day(calendar, Today.AddDays(10)).IsBlackoutDay);
            Assert.Contains(calendar.SelectedDayViewModel.Items.OfType<TextItemViewModel>(), text => text.Text == Labels.BlackoutDay);
            // On a blackout day the add button is hidden.
            Assert.False(calendar.IsAddButtonVisible);

            // The pending one-day time off: its row shows the day once.
            var doctor = Today.AddDays(25);
            GoToMonth(run, calendar, doctor);
            run.Tap(Day(calendar, doctor).DayTapCommand);
            // The day's list view is the one whose binding context is the selected day's view
            // model.
            var dayList = Descendants(run.Page).OfType<ListView>().Single(list => list.BindingContext == calendar.SelectedDayViewModel);
            // The labels are read from the rendered cells on the main queue. The expected text is
            // the short weekday and short date, the form a one-day request takes instead of a
            // range.
            Assert.Contains($"{doctor:ddd} {doctor:d}", Phone.MainQueue.Invoke(() => ListRows.For(dayList).Rows.Select(row => row.Cell)
                .OfType<Views.MyTime.Calendar.CalendarTimeOffCell>().SelectMany(cell => AppRun.Shown(cell.View)).OfType<Label>().Select(label => label.Text).ToList()));

            // Next month, then back two: the approved time off and the past time off of the seed.
            GoToMonth(run, calendar, Today.AddDays(16));
            run.Tap(Day(calendar, Today.AddDays(16)).DayTapCommand);
            Assert.Equal("Family trip", Assert.Single(calendar.SelectedDayViewModel.Items.OfType<TimeOffItemViewModel>()).Model.Description);
            // Negative offsets make the loop tap backwards to the seed's past request.
            GoToMonth(run, calendar, Today.AddDays(-20));
            run.Tap(Day(calendar, Today.AddDays(-20)).DayTapCommand);
            Assert.Equal("Long weekend", Assert.Single(calendar.SelectedDayViewModel.Items.OfType<TimeOffItemViewModel>()).Model.Description);
            // No exception may have reached the main queue during all the month changes.
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void AvailableTimeIsAddedToANotAvailableDayAndCancelled()
        {
            using var run = AppRun.Start();
            var calendar = OpenCalendar(run);
            // +3 is the seeded not-available day, where available time can be added.
            var day = Today.AddDays(3);
            GoToMonth(run, calendar, day);
            run.Tap(Day(calendar, day).DayTapCommand);

            // The action sheet shows a button with this formatted text; queuing it answers the
            // sheet so the add screen opens.
            var availableTime = string.Format(Labels.AvailableTime, day.ToShortDateString());
            Phone.Screen.Replies.Enqueue(availableTime);
            run.Tap(calendar.ChooseActionCommand);
            var add = run.Screen<AddAvailableTimeViewModel>();
            // The sheet's first two buttons are the time-off request and then available time.
            Assert.Equal(new[] { Labels.TimeOffRequest, availableTime }, run.LastAlert.Buttons.Take(2));
            Assert.Equal(availableTime, add.PageTitle);

            // Harmless mistake: the end before the start.
            Pick(run, () => add.StartTimeViewModel.DateTime = day.AddHours(13));
            Pick(run, () => add.EndTimeViewModel.DateTime = day.AddHours(11));
            Assert.Equal(Labels.AvailableTimeValidationError, add.EndTimeViewModel.Error);
            Assert.False(add.IsSaveEnabled);
            // All day takes no times, so Save is on again.
            Pick(run, () => add.AllDayViewModel.IsToggled = true);
            Assert.True(add.IsSaveEnabled);
            Pick(run, () => add.AllDayViewModel.IsToggled = false);
            // Back to timed entry, 13:00 to 17:00 is valid.
            Pick(run, () => add.StartTimeViewModel.DateTime = day.AddHours(13));
            Pick(run, () => add.EndTimeViewModel.DateTime = day.AddHours(17));
            Assert.True(add.IsSaveEnabled);
            // Watching starts just before Save, so only toasts from the save onwards are recorded.
            var toasts = WatchToasts(run);
            run.Tap(add.SaveCommand);

            run.Screen<MyTimeViewModel>();
            Assert.Equal(Labels.AvailabilityChangesSubmitted, toasts.Single());
            // The entry is found on the server by employee id and start, and stored with the
            // chosen end as AVAILABLE_PENDING.
            var added = run.Server.State.Availability.Single(a => a.Emp == 1001 && a.From == day.AddHours(13));
            Assert.Equal((day.AddHours(17), "AVAILABLE_PENDING"), (added.To, added.Type));
            // The selected day's list now holds a pending row that starts at 13:00.
            var row = calendar.SelectedDayViewModel.Items.OfType<CalendarAvailabilityItemViewModel>()
                .Single(item => item.AvailabilityType == AvailabilityType.AvailablePending);
            Assert.Equal(TimeSpan.FromHours(13), row.StartTime);

            // Swipe the row, Cancel, Continue.
            run.Tap(row.RightActions.Single().Command);
            Assert.Equal(Labels.AvailabilityChangedSuccessfully, toasts.Last());
            Assert.DoesNotContain(run.Server.State.Availability, a => a.Emp == 1001 && a.From == day.AddHours(13));
            Assert.DoesNotContain(calendar.SelectedDayViewModel.Items.OfType<CalendarAvailabilityItemViewModel>(), item => item.AvailabilityType == AvailabilityType.AvailablePending);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void AvailableTimeTheServerRefusesShowsItsMessageAndStaysOnTheForm()
        {
            using var run = AppRun.Start();
            var calendar = OpenCalendar(run);
            var day = Today.AddDays(3);
            GoToMonth(run, calendar, day);
            run.Tap(Day(calendar, day).DayTapCommand);
            Phone.Screen.Replies.Enqueue(string.Format(Labels.AvailableTime, day.ToShortDateString()));
            run.Tap(calendar.ChooseActionCommand);
            var add = run.Screen<AddAvailableTimeViewModel>();

            // The manager blacks the day out meanwhile.
            run.Server.State.BlackoutDates.Add(day);
            // Saved with the form's initial times; the server's refusal text is shown as is.
            run.Tap(add.SaveCommand);

            Assert.Equal("The day is a blackout date", run.LastAlert.Message);
            // The same instance stays on screen, so the form was not closed.
            Assert.Same(add, run.Screen<AddAvailableTimeViewModel>());
        }

        [Fact]
        public void DefaultAvailabilityIsEditedForADayAndSubmittedFromAChosenStartDate()
        {
            using var run = AppRun.Start();
            OpenCalendar(run);
            var myTime = run.Screen<MyTimeViewModel>();
            // Tapping the Availability segment loads the default week; the edit button appears
            // once it has loaded.
            TapSegment(run, myTime, MyTimeViewModel.ViewMode.Availability);
            var tab = (AvailabilityTabViewModel)myTime.TabViewModels[MyTimeViewModel.ViewMode.Availability];
            Assert.True(Phone.MainQueue.WaitUntil(() => tab.IsEditButtonVisible));
            // There is one header per weekday. Monday's seed is a single 7:00-17:00 slot and
            // Sunday's a single not-available slot.
            Assert.Equal(7, tab.Items.OfType<AvailabilityDayHeaderItemViewModel>().Count());
            Assert.Equal((TimeSpan.FromHours(7), TimeSpan.FromHours(17)), Slots(tab.Items, DayOfWeek.Monday).Select(x => (x.StartTime, x.EndTime)).Single());
            Assert.Equal(AvailabilityType.NotAvailable, Slots(tab.Items, DayOfWeek.Sunday).Single().AvailabilityType);

            run.Tap(tab.EditAvailabilityCommand);
            var edit = run.Screen<EditAvailabilityViewModel>();
            // The weekday of a shift of anna's after the next week starts.
            var day = Today.AddDays(9).DayOfWeek;
            // Each weekday header has its own add command; this one opens the add screen for that
            // weekday.
            run.Tap(edit.Items.OfType<AvailabilityDayHeaderItemViewModel>().Single(header => header.DayOfWeek == day).AddAvailabilityCommand);
            var add = run.Screen<AddAvailabilityViewModel>();
            // Turning All day off exposes the form's default hours, 9:00 to 10:00.
            Pick(run, () => add.AllDayViewModel.IsToggled = false);
            Assert.Equal((TimeSpan.FromHours(9), TimeSpan.FromHours(10)), (add.StartTimeViewModel.DateTime.TimeOfDay, add.EndTimeViewModel.DateTime.TimeOfDay));
            // Harmless mistake: the end before the start.
            Pick(run, () => add.EndTimeViewModel.DateTime = Today.AddHours(8));
            Assert.Equal(Labels.TimeOffRequestEndDateStrictError, add.EndTimeViewModel.Error);
            Assert.False(add.IsDoneEnabled);
            // 13:00 comes after 9:00, which clears the error.
            Pick(run, () => add.EndTimeViewModel.DateTime = Today.AddHours(13));
            Assert.True(add.IsDoneEnabled);
            run.Tap(add.AvalabilityTypeRowViewModel.SelectedCommand);
            var types = run.Screen<AvailabilityTypesViewModel>();
            // Only two types are offered. The later of the two taps, not available, is the one
            // kept when Done is tapped.
            Assert.Equal(new[] { AvailabilityType.NotAvailable, AvailabilityType.Available }, types.Avalabilitys.Select(type => type.AvailabilityType));
            run.Tap(types.SelectCommand, AvailabilityType.Available);
            run.Tap(types.SelectCommand, AvailabilityType.NotAvailable);
            run.Tap(types.DoneCommand);
            Assert.Same(add, run.Screen<AddAvailabilityViewModel>());
            Assert.Equal(AvailabilityType.NotAvailable, add.AvalabilityTypeRowViewModel.AvalabilityType);
            // Done returns to the week, which has the server recalculate the day.
            run.Tap(add.DoneCommand);

            // Back on the week, the day as the server calculated it with the pending part.
            Assert.Same(edit, run.Screen<EditAvailabilityViewModel>());
            // The slots are read only once the week has finished loading.
            Assert.True(Phone.MainQueue.WaitUntil(() => !edit.IsLoading));
            var slots = Slots(edit.Items, day).Select(x => (x.AvailabilityType, x.StartTime, x.EndTime)).ToList();
            // Among the day's slots is the new 9:00-13:00 not-available one.
            Assert.Contains((AvailabilityType.NotAvailable, TimeSpan.FromHours(9), TimeSpan.FromHours(13)), slots);

            // Next leads to choosing the date from which the new week applies.
            run.Tap(edit.NextCommand);
            var start = run.Screen<StartDateViewModel>();
            // The dates come grouped; flattened there are four choices.
            var dates = start.Items.SelectMany(group => group).ToList();
            Assert.Equal(4, dates.Count);
            // Selecting the second and then the first shows the selection moves; the first is the
            // one submitted.
            run.Tap(dates[1].SelectCommand);
            Assert.Equal(dates[1].Value, start.SelectedDate);
            run.Tap(dates[0].SelectCommand);
            var toasts = WatchToasts(run);
            run.Tap(start.SaveCommand);

            // The new day overlaps anna's shift on it: a warning with its values filled in.
            var alert = Phone.Screen.Dialogs.Last(d => d.Title == Labels.Alert);
            Assert.Equal(string.Format(Labels.AvailabilityOverlapsShift, dates[0].Value.ToShortDateString(), Labels.AvailabilitySubmitSuccess), alert.Message);
            // No unfilled placeholder may remain in the message.
            Assert.DoesNotContain("{0}", alert.Message);
            Assert.Same(myTime, run.Screen<MyTimeViewModel>());
            Assert.Contains(Labels.AvailabilitySubmitSuccess, toasts);
            var anna = run.Server.State.Find("anna");
            // The chosen date becomes the server's DefaultFrom for the user.
            Assert.Equal(dates[0].Value, anna.DefaultFrom);
            // The server stores weekdays as upper-case names, the type as NOT_AVAILABLE_APPROVED
            // and the times as HH:mm strings.
            Assert.Contains(anna.Default, slot => slot.DayOfWeek == day.ToString().ToUpperInvariant() && slot.Type == "NOT_AVAILABLE_APPROVED" && slot.Start == "09:00" && slot.End == "13:00");
            // The Availability tab refreshes on its own to show the new slot.
            Assert.True(Phone.MainQueue.WaitUntil(() => Slots(tab.Items, day).Any(x => x.AvailabilityType == AvailabilityType.NotAvailable && x.StartTime == TimeSpan.FromHours(9))));
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Fact]
        public void TheTimeOffTabListsTheRequestsAndTheBalances()
        {
            using var run = AppRun.Start();
            var (myTime, tab) = OpenTimeOff(run);

            // Balances keep the seed's order, with amounts 64 and 16.
            Assert.Equal(new[] { ("Vacation", 64.0), ("Sick leave", 16.0) }, tab.BalanceItems.Select(b => (b.Description, b.Model.Amount)));
            Assert.Equal(new[] { "Concert", "Doctor", "Family trip", "Long weekend" }, tab.TimeOffItems.Select(t => t.Model.Description));
            // Statuses follow the listed order, so index 1 is the pending Doctor request.
            Assert.Equal(new[] { RequestStatus.Denied, RequestStatus.Pending, RequestStatus.Approved, RequestStatus.Approved }, tab.TimeOffItems.Select(t => t.Model.RequestStatus));
            var doctor = tab.TimeOffItems[1].Model;
            // Doctor is a part-day request, 13:00 to 17:00.
            Assert.Equal((false, TimeSpan.FromHours(13), TimeSpan.FromHours(17)), (doctor.IsAllDay, doctor.StartTime, doctor.EndTime));
            Assert.True(tab.HasTimeOffRequests && tab.HasTimeOffBalances && tab.IsListVisible);

            // The "i" by the balances shows the hint over the page; a tap anywhere hides it.
            run.Tap(tab.ShowHintCommand, Labels.TimeOffBalancesInfoMessage);
            var page = (Pages.MyTime.MyTimePage)run.Page;
            Assert.True(page.IsHintVisible);
            // The hint label sits inside a visible Frame somewhere in the page tree.
            Assert.Contains(Descendants(page).OfType<Label>(), label => label.Text == Labels.TimeOffBalancesInfoMessage && label.Parent is Frame { IsVisible: true });
            // HidePopupsCommand clears IsHintVisible.
            run.Tap(myTime.HidePopupsCommand);
            Assert.False(page.IsHintVisible);
        }

        [Fact]
        public void ATimeOffRequestIsSubmittedListedAsPendingAndCancelled()
        {
            using var run = AppRun.Start();
            var (_, tab) = OpenTimeOff(run);

            // On the time-off tab the choose-action command opens the request form directly, with
            // no action sheet.
            run.Tap(tab.ChooseActionCommand);
            var request = run.Screen<TimeOffRequestViewModel>();
            Assert.True(request.AllDayViewModel.IsToggled);
            // The form starts as all day on tomorrow, with start and end equal.
            Assert.Equal((Today.AddDays(1), Today.AddDays(1)), (request.StartTimeViewModel.DateTime, request.EndTimeViewModel.DateTime));
            // Timed, the end must come after the start; all day, the same day is enough.
            Pick(run, () => request.AllDayViewModel.IsToggled = false);
            Pick(run, () => request.StartTimeViewModel.DateTime = Today.AddDays(1).AddHours(9));
            Pick(run, () => request.EndTimeViewModel.DateTime = Today.AddDays(1).AddHours(9));
            // Timed 9:00 to 9:00 is empty, so Submit is off; switched to all day, the same day is
            // accepted.
            Assert.False(request.IsSubmitEnabled);
            Pick(run, () => request.AllDayViewModel.IsToggled = true);
            Assert.True(request.IsSubmitEnabled);
            Pick(run, () => request.StartTimeViewModel.DateTime = Today.AddDays(12));
            // Moving the start to +12 drags the end along to +12.
            Assert.Equal(Today.AddDays(12), request.EndTimeViewModel.DateTime);
            // Harmless mistake: the end before the start.
            Pick(run, () => request.EndTimeViewModel.DateTime = Today.AddDays(11));
            // +11 before +12 shows the end-date error and disables Submit.
            Assert.Equal(Labels.TimeOffRequestEndDateError, request.EndTimeViewModel.Error);
            Assert.False(request.IsSubmitEnabled);
            Pick(run, () => request.EndTimeViewModel.DateTime = Today.AddDays(13));
            Assert.True(request.IsSubmitEnabled && string.IsNullOrEmpty(request.EndTimeViewModel.Error));
            // The message becomes the request's description, both in the list and on the server.
            run.Do(() => request.Message = "Dentist");
            var toasts = WatchToasts(run);
            run.Tap(request.SubmitCommand);

            run.Screen<MyTimeViewModel>();
            Assert.Contains(Labels.SuccessTimeOffRequest, toasts);
            var dentist = Assert.Single(tab.TimeOffItems, t => t.Model.Description == "Dentist").Model;
            // The new request is pending, all day, from +12 to +13.
            Assert.Equal((RequestStatus.Pending, Today.AddDays(12), Today.AddDays(13), true), (dentist.RequestStatus, dentist.StartDate, dentist.EndDate, dentist.IsAllDay));

            // Swipe the request, Cancel, Continue.
            var row = tab.TimeOffItems.Single(t => t.Model.Description == "Dentist");
            // Cancelling sets the status to Cancelled instead of removing the row.
            run.Tap(row.RightActions.Single().Command, row.RightActions.Single().CommandParameter);
            Assert.Contains(Labels.TimeOffRequestCancelled, toasts);
            Assert.Equal(RequestStatus.Cancelled, tab.TimeOffItems.Single(t => t.Model.Description == "Dentist").Model.RequestStatus);
            Assert.Empty(Phone.MainQueue.Errors);
        }

        [Theory]
        [InlineData(3, 3)]
        [InlineData(9, 11)]
        public void ATimeOffRequestTheServerRefusesFromTheCalendarShowsWhyAndStays(int startDay, int endDay)
        {
            using var run = AppRun.Start();
            var calendar = OpenCalendar(run);
            var day = Today.AddDays(startDay);
            GoToMonth(run, calendar, day);
            run.Tap(Day(calendar, day).DayTapCommand);
            // Queuing the time-off label answers the calendar's action sheet, which opens the
            // request form for the tapped day.
            Phone.Screen.Replies.Enqueue(Labels.TimeOffRequest);
            run.Tap(calendar.ChooseActionCommand);
            var request = run.Screen<TimeOffRequestViewModel>();
            // Both ends of the form start on the tapped day.
            Assert.Equal((day, day), (request.StartTimeViewModel.DateTime, request.EndTimeViewModel.DateTime));
            Pick(run, () => request.EndTimeViewModel.DateTime = Today.AddDays(endDay));

            run.Tap(request.SubmitCommand);

            // Over a shift (+3), or over the blackout days +10 and +11 (which outweigh the shift at +9).
            var expected = endDay == startDay ? Labels.RequestFallsOnExistingShiftMessage
                : $"{Labels.RequestFallsOnBlackoutDateMessage} {Today.AddDays(10):d}, {Today.AddDays(11):d}";
            Assert.Equal((Labels.Alert, expected), (run.LastAlert.Title, run.LastAlert.Message));
            Assert.Same(request, run.Screen<TimeOffRequestViewModel>());
            // No request starting on that day was stored for employee 1001.
            Assert.DoesNotContain(run.Server.State.TimeOffs, t => t.Emp == 1001 && t.StartDate == day);
        }

        [Fact]
        public void CancellingATimeOffRequestTheServerRefusesTellsTheUser()
        {
            using var run = AppRun.Start();
            var (_, tab) = OpenTimeOff(run);
            // The manager denies the pending request meanwhile.
            run.Server.State.TimeOffs.Single(t => t.Text == "Doctor").Status = "DENIED";

            var row = tab.TimeOffItems.Single(t => t.Model.Description == "Doctor");
            // The cancel reaches a request the server now holds as denied. The server's message is
            // shown and the row takes the denied status.
            run.Tap(row.RightActions.Single().Command, row.RightActions.Single().CommandParameter);

            Assert.Equal("The request can't be cancelled", run.LastAlert.Message);
            Assert.Equal(RequestStatus.Denied, tab.TimeOffItems.Single(t => t.Model.Description == "Doctor").Model.RequestStatus);
        }

        // ---- helpers ----

        private static CalendarTabViewModel OpenCalendar(AppRun run)
        {
            // The run starts logged out, so the server address is entered before logging in.
            run.EnterServerAddress();
            run.LogIn();
            var myTime = OpenMyTime(run);
            // Tab view models are indexed by ViewMode.
            return (CalendarTabViewModel)myTime.TabViewModels[MyTimeViewModel.ViewMode.Calendar];
        }

        private static (MyTimeViewModel, TimeOffTabViewModel) OpenTimeOff(AppRun run)
        {
            OpenCalendar(run);
            var myTime = run.Screen<MyTimeViewModel>();
            TapSegment(run, myTime, MyTimeViewModel.ViewMode.TimeOff);
            var tab = (TimeOffTabViewModel)myTime.TabViewModels[MyTimeViewModel.ViewMode.TimeOff];
            // Waiting for IsListVisible lets the requests and balances arrive before the caller
            // reads them.
            Assert.True(Phone.MainQueue.WaitUntil(() => tab.IsListVisible));
            return (myTime, tab);
        }

        /// <summary>Taps the Calendar / Availability / Time off segment.</summary>
        private static void TapSegment(AppRun run, MyTimeViewModel myTime, MyTimeViewModel.ViewMode mode)
        {
            // ModeItems is indexed by the ViewMode's integer value.
            var item = myTime.ModeItems[(int)mode];
            // The segment is the first view bound to that item that carries a gesture recognizer;
            // its first recognizer is tapped.
            var segment = Descendants(run.Page).OfType<View>().First(view => view.BindingContext == item && view.GestureRecognizers.Count > 0);
            run.Tap(((TapGestureRecognizer)segment.GestureRecognizers[0]).Command);
        }

        /// <summary>
        /// Headers and other rows are dropped by type, leaving one weekday's slots.
        /// </summary>
        private static IEnumerable<DefaultAvailabilityItemViewModel> Slots(IEnumerable<Common.ViewModels.BaseViewModel> items, DayOfWeek day) =>
            items.OfType<DefaultAvailabilityItemViewModel>().Where(item => item.DayOfWeek == day);

        /// <summary>Taps "My Time" in the side menu.</summary>
        private static MyTimeViewModel OpenMyTime(AppRun run)
        {
            // Waiting for My Schedule first makes sure login has reached the home screen before
            // the menu is used.
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            var master = Phone.Screen.ShownPages.First(p => p.BindingContext is MasterPageViewModel);
            var menu = Descendants(master).OfType<ListView>().First();
            var items = ((MasterPageViewModel)master.BindingContext).Options;
            var index = items.IndexOf(items.First(i => i.ClassId == "MenuItem_MyTime"));
            // The menu row is tapped through the list view's row-tap notification at the item's
            // index, after Pick's pause.
            Pick(run, () => menu.NotifyRowTapped(index, null));
            return run.Screen<MyTimeViewModel>();
        }

        /// <summary>Taps the month selector's arrows until the month of the date is shown.</summary>
        private static void GoToMonth(AppRun run, CalendarTabViewModel calendar, DateTime date)
        {
            var selector = Descendants(run.Page).OfType<DateSelector>().First();
            var arrows = selector.Children.OfType<ContentView>().ToList();
            // Months are compared by their first day, so the day of the month plays no part.
            var month = new DateTime(date.Year, date.Month, 1);
            while (new DateTime(calendar.SelectedDate.Year, calendar.SelectedDate.Month, 1) != month)
            {
                // The last arrow moves forward and the first moves back, one month per tap.
                // Example: from March to May takes two taps on the last arrow.
                var arrow = month > calendar.SelectedDate ? arrows.Last() : arrows.First();
                run.Tap(((TapGestureRecognizer)arrow.GestureRecognizers[0]).Command);
                // Each step waits for the month to load before the loop compares again.
                Assert.True(Phone.MainQueue.WaitUntil(() => !calendar.IsLoading && calendar.CurrentMonthViewModel != null));
                run.Settle();
            }
        }

        private static CalendarDayViewModel Day(CalendarTabViewModel calendar, DateTime date) =>
            calendar.CurrentMonthViewModel.CalendarWeeksViewModels.SelectMany(week => week.DayViewModels)
                .Single(day => !day.IsWeekHeader && day.IsVisible && day.Date == date);

        /// <summary>A change in a picker; pickers report through throttled commands, so a pause first.</summary>
        private static void Pick(AppRun run, Action action)
        {
            // The pause separates this change from the previous one, so a throttled command does
            // not drop it.
            Thread.Sleep(350);
            run.Do(action);
        }

        /// <summary>The texts of the toasts shown from now on (a toast leaves the screen after 3 s).</summary>
        private static List<string> WatchToasts(AppRun run)
        {
            var toasts = new List<string>();
            // The handler is attached to the whole application, so a toast on any page is caught;
            // its first label is taken as its text.
            run.Do(() => Phone.Screen.Application.DescendantAdded += (sender, e) =>
            {
                if (e.Element is ToastView toast)
                    toasts.Add(Descendants(toast).OfType<Label>().First().Text);
            });
            // The list fills in as toasts appear, so callers read it after the action.
            return toasts;
        }

        /// <summary>
        /// Depth first, each element before its own children, over the logical tree.
        /// </summary>
        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }
    }
    /// <summary>The rules the My Time jobs rest on, on the app started once (its container and settings).</summary>
    [Collection(AppStateCollection.Name)]
    public class MyTimeRulesTests
    {
        public MyTimeRulesTests()
        {
            // The shared app is started once for the collection.
            RunningApp.Ensure();
            // Every entry type shown, whatever an earlier run's calendar filter left.
            AppSettings.Instance.CalendarSettings.ResetFilter();
            // The day view models keep the hidden types, so they are refreshed after the reset.
            CalendarDayViewModel.UpdateHiddenAvailabilityTypes();
        }

        [Theory]
        [InlineData(9, 17, false)]
        [InlineData(13, 11, true)]
        [InlineData(13, 13, true)]
        [InlineData(22, 0, false)]
        [InlineData(0, 0, true)]
        public void AvailableTimeMayNotBeEmptyThoughItMayEndAtMidnight(int startHour, int endHour, bool refused)
        {
            var day = DateTime.Today.AddDays(3);
            var viewModel = new AddAvailableTimeViewModel();
            // InitTimes sets up the pickers; each case then overwrites the start and the end.
            viewModel.InitTimes(day, day.AddHours(23));

            viewModel.StartTimeViewModel.DateTime = day.AddHours(startHour);
            viewModel.EndTimeViewModel.DateTime = day.AddHours(endHour);
            // An end of 0:00 counts as midnight at the day's end, so 22 to 0 is accepted. 0 to 0
            // and 13 to 13 are empty and 13 to 11 runs backwards, so all three are refused.
            viewModel.ValidateTimeRange();

            // On acceptance the error is an empty string, not null.
            Assert.Equal(refused ? Labels.AvailableTimeValidationError : string.Empty, viewModel.EndTimeViewModel.Error);
            Assert.Equal(!refused, viewModel.IsSaveEnabled);
        }

        /// <summary>
        /// The cases trace the rule. One pending part plus a shift gives Gray then Green, and two
        /// types plus a shift give three markers. Three types without a shift are also three, in an
        /// order that differs from the input. Three types with a shift show as only Orange and
        /// Green, and the same type twice gives a single marker.
        /// </summary>
        [Theory]
        [InlineData(new[] { AvailabilityType.AvailablePending }, true, new[] { "Gray", "Green" })]
        [InlineData(new[] { AvailabilityType.Preferred, AvailabilityType.NotAvailablePending }, true, new[] { "LightRed", "Blue", "Green" })]
        [InlineData(new[] { AvailabilityType.Preferred, AvailabilityType.NotAvailablePending, AvailabilityType.AvailablePending }, false, new[] { "LightRed", "Gray", "Blue" })]
        [InlineData(new[] { AvailabilityType.Preferred, AvailabilityType.NotAvailablePending, AvailabilityType.AvailablePending }, true, new[] { "Orange", "Green" })]
        [InlineData(new[] { AvailabilityType.AvailablePending, AvailabilityType.AvailablePending }, false, new[] { "Gray" })]
        public void ADayShowsAtMostThreeMarkersWithTheShiftLast(AvailabilityType[] partDay, bool hasShift, string[] markers)
        {
            var date = DateTime.Today;
            // Every part-day entry runs 9:00 to 10:00 today; a shift with default values counts
            // only by being present.
            var day = new CalendarDayModel
            {
                Date = date,
                Availabilities = partDay.Select(type => new AvailabilityModel { AvailabilityType = type, StartDateTime = date.AddHours(9), EndDateTime = date.AddHours(10) }).ToList(),
                TimeOffs = new List<TimeOffModel>(),
                Shifts = hasShift ? new List<ScheduleShiftModel> { new ScheduleShiftModel() } : new List<ScheduleShiftModel>(),
            };

            // The view model is built straight from the model, so no screen is involved.
            var viewModel = new CalendarDayViewModel(day, date, 0, null);

            var colors = typeof(NordaTia.Resources.AppResources.Colors.Calendar);
            // Expected colours are looked up by name as static properties of the calendar colour
            // resources, which keeps the case data readable as strings.
            Assert.Equal(markers.Select(name => (Color)colors.GetProperty(name).GetValue(null)), viewModel.PartDayColors);
        }
    }
}

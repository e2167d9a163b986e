/*
 * Tests of the app's rules in two groups. NordaTiaRulesTests calls grouping, error, time-off,
 * worked-hours, serialization and download helpers directly. NordaTiaAppRulesTests needs the
 * running app's container, mapper and settings, so its constructor first calls RunningApp.Ensure:
 * the first such test starts the app and later ones reuse it. RunningApp.AgainstServerAnswering
 * points BaseApiService.ServerUrl at a throwaway loopback listener that gives every request one
 * fixed raw HTTP answer, then puts the old address back. The app-state tests share one collection,
 * so they run one at a time against that single app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Api.Abstract;
using System.Linq;
using AutoMapper;
using Autofac;
using Common;
using Common.Api.Concreate;
using Common.Api.Interfaces;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Services;
using Newtonsoft.Json;
using NordaTia.Api.Models;
using NordaTia.Api.Models.MyTime;
using NordaTia.Api.Models.Profile;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Infrastructure.Sync;
using NordaTia.Models;
using NordaTia.Models.MyShiftsWorked;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using NordaTia.Models.Shift;
using NordaTia.Resources.Multilingual;
using NordaTia.StandIns;
using NordaTia.ViewModels.AvailableShifts;
using NordaTia.ViewModels.ChangePassword;
using NordaTia.ViewModels.MyTime.TimeOffRequest;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using Xunit;
using CommonLabels = Common.Resources.Multilingual.CommonLabels;

namespace NordaTia.Tests
{
    /// <summary>
    /// Rules that need the app's shared state (its container, AutoMapper, the server address): they
    /// run after the parallel tests, one at a time.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AppStateCollection
    {
        /// <summary>
        /// This one string ties the CollectionDefinition above to the [Collection] on
        /// NordaTiaAppRulesTests; if the two differ, those tests fall outside this non-parallel
        /// collection.
        /// </summary>
        public const string Name = "Rules on the app's shared state";
    }

    /// <summary>
    /// The app started once on the stand-in phone the way host/Program.cs starts it, unless a test
    /// before already started one.
    /// </summary>
    internal static class RunningApp
    {
        /// <summary>
        /// Held for the whole check-and-start in Ensure, so two callers can't both see no container
        /// and start two apps.
        /// </summary>
        private static readonly object Gate = new object();

        public static void Ensure()
        {
            lock (Gate)
            {
                // A non-null container counts as an app already started, whether by an earlier
                // Ensure or by an AppRun test in this process, so a second start is skipped.
                if (IoC.Container != null)
                    return;
                // A NORDATIA_HOME that is already set (AppRun.Launch sets one) is kept; otherwise
                // a new temp folder, unique by its GUID, keeps this run's files apart from other
                // runs.
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NORDATIA_HOME")))
                    Environment.SetEnvironmentVariable("NORDATIA_HOME", Path.Combine(Path.GetTempPath(), "nordatia-rules-" + Guid.NewGuid().ToString("N")));
                BaseApp.LocalDirectory = Environment.GetEnvironmentVariable("NORDATIA_HOME");
                Directory.CreateDirectory(BaseApp.LocalDirectory);

                // Same order as AppRun.Launch: folder, phone, services, then the app. Unlike
                // Launch, it neither resets the push handlers nor waits for the main queue to
                // settle.
                Phone.Install();
                DependencyService.Register<IWebWorkerService, WebWorkerService>();
                DependencyService.Register<IFileManagerService, FileManagerService>();
                Phone.Start(() => new App());
            }
        }

        /// <summary>
        /// Runs call against a loopback server that gives every request the same raw answer;
        /// returns the result and how many requests came.
        /// </summary>
        public static async Task<(T Result, int Requests)> AgainstServerAnswering<T>(string answer, Func<Task<T>> call)
        {
            // Port 0 lets the system pick a free port; the chosen one is read back from
            // LocalEndpoint when the server address is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var requests = 0;
            // The accept loop runs unawaited in the background and ends only when listener.Stop in
            // the finally makes the accept throw.
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    using (client)
                    {
                        var stream = client.GetStream();
                        var buffer = new byte[8192];
                        var request = string.Empty;
                        // Reads only up to the blank line that ends the headers. A read of 0 means
                        // the client closed, and the loop stops early.
                        while (!request.Contains("\r\n\r\n"))
                        {
                            var read = await stream.ReadAsync(buffer, 0, buffer.Length);
                            if (read == 0)
                                break;
                            request += Encoding.ASCII.GetString(buffer, 0, read);
                        }
                        // Counted once per connection after its headers are read. The answer is
                        // written as given and the connection is then disposed, so the answer
                        // should say Connection: close and carry its Content-Length.
                        Interlocked.Increment(ref requests);
                        var bytes = Encoding.ASCII.GetBytes(answer);
                        await stream.WriteAsync(bytes, 0, bytes.Length);
                    }
                }
            });
            // Saved so the finally can restore it; the address is static and the running app's
            // other tests depend on it.
            var serverUrl = BaseApiService.ServerUrl;
            BaseApiService.ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                var result = await call();
                return (result, requests);
            }
            finally
            {
                BaseApiService.ServerUrl = serverUrl;
                listener.Stop();
            }
        }
    }

    public class NordaTiaRulesTests
    {
        static NordaTiaRulesTests()
        {
            Phone.Install();
        }

        /// <summary>
        /// Builds a shift on the given day of March 2026, starting at the given hour; the id is
        /// what the expected strings print.
        /// </summary>
        private static AvailableShiftModel Shift(long id, int day, int hour, string location, bool hasNotes = false) => new AvailableShiftModel
        {
            Id = id,
            ShiftStartDate = new DateTime(2026, 3, day),
            InTime = new DateTime(2026, 3, day, hour, 0, 0),
            LocationName = location,
            HasShiftNotes = hasNotes
        };

        [Theory]
        // Two locations: a location change on the same day opens a group without the date and
        // without the closing placeholder; the date change closes the day with the -1 item.
        [InlineData("South", "02 North date loc: 1 | 02 South loc: 2,-1 | 03 North date loc notes: 3")]
        [InlineData("North", "02 North date: 1,2,-1 | 03 North date notes: 3")]
        public void ShiftsAreGroupedByDayThenLocation(string secondLocation, string expected)
        {
            // Given out of order (3, then 2, then 1), yet both rows expect day 2 before day 3 and
            // shift 1 before 2, so the groups come out in start order. With South: shift 1 at 8
            // North opens "02 North date loc"; shift 2 at 12 South opens a same-day group without
            // the date and closes the day with -1; shift 3 opens day 03 with notes.
            var shifts = new[] { Shift(3, 3, 9, "North", hasNotes: true), Shift(2, 2, 12, secondLocation), Shift(1, 2, 8, "North") };

            var groups = ShiftGroupHelper.CreateGroups(shifts, true, model => new ShiftItemViewModel { Model = model }, date => System.Threading.Tasks.Task.CompletedTask);

            // Prints each group as the two-digit day, the location, its visibility and notes
            // flags, then the ids of its items; the closing placeholder shows as -1.
            var shown = string.Join(" | ", groups.Select(g =>
                $"{g.Date:dd} {g.LocationName}{(g.IsDateVisible ? " date" : "")}{(g.IsLocationVisible ? " loc" : "")}{(g.HasNotes ? " notes" : "")}: " +
                string.Join(",", g.Select(item => item.Model.Id))));
            Assert.Equal(expected, shown);
        }

        [Fact]
        public void ShiftNotesAreNotFlaggedWhileTheMessageCenterIsOff()
        {
            // The second argument, false here, stands for the message center being off: the test
            // expects HasNotes to stay false although the shift has notes.
            var groups = ShiftGroupHelper.CreateGroups(new[] { Shift(1, 2, 8, "North", hasNotes: true) }, false, model => new ShiftItemViewModel { Model = model }, date => System.Threading.Tasks.Task.CompletedTask);

            Assert.False(groups.Single().HasNotes);
        }

        [Theory]
        [InlineData("EP-0020", 20, true, "Alert")]
        [InlineData("EP-0012", 12, false, "Alert")]
        [InlineData("EP-0014", 14, false, null)]
        [InlineData("Other", 0, false, null)]
        public void AFailedReplyKeepsItsFirstMessageAndDecidesLogout(string code, int serverCode, bool logsOut, string title)
        {
            // The second message is EP-0020, a logging-out code. The "Other" row still expects no
            // logout, which shows that only the first message counts. The unread count of 4 must
            // not reach the result either.
            var reply = new ResultApiModel<SideMenuInfoApiModel>
            {
                Success = false,
                Data = new SideMenuInfoApiModel { UnreadMessagesCount = 4 },
                MessageList =
                {
                    new ResultApiModel.MessageApiModel { Code = code, Text = "server says no" },
                    new ResultApiModel.MessageApiModel { Code = "EP-0020", Text = "second message" }
                }
            };

            // Row by row, "EP-0020" gives server code 20, a logout and the Alert title; "EP-0012"
            // gives 12 with the title but no logout; "EP-0014" gives 14 with neither; "Other"
            // gives 0.
            var result = reply.ToServiceResult<SideMenuInfoModel>();

            Assert.False(result.Success);
            Assert.Null(result.Data);
            Assert.Equal(code, result.Error.Code);
            Assert.Equal("server says no", result.Error.Message);
            Assert.Equal(serverCode, result.Error.ServerErrorCode);
            Assert.Equal(logsOut, result.Error.IsLogOutNecessary);
            Assert.Equal(title == null ? null : Labels.Alert, result.Error.AlertTitle);
        }

        [Theory]
        [InlineData(false, false, false, "")]
        [InlineData(true, false, false, "RequestIntervalAfterMaxDateMessage")]
        [InlineData(true, true, false, "RequestFallsOnExistingShiftMessage")]
        [InlineData(true, true, true, "RequestFallsOnBlackoutDateMessage")]
        public void TimeOffRefusalShowsTheWeightiestReason(bool afterMaxDate, bool onShift, bool onBlackout, string label)
        {
            var day = new DateTime(2026, 3, 5);
            // Rows set the flags one more at a time, and the expected text follows the last flag
            // set: blackout beats existing shift, which beats after-max-date; with no flag set the
            // text is empty.
            var data = new TimeOffRequestDataModel
            {
                RequestIntervalAfterMaxDate = afterMaxDate,
                RequestFallsOnExistingShift = onShift,
                RequestFallsOnBlackoutDate = onBlackout,
                BlackoutIntervals = new List<BlackoutInterval> { new BlackoutInterval { StartDateTime = day, EndDateTime = day.AddDays(1) } }
            };

            var text = TimeOffRequestHelper.ProcessServiceErrorText(data);

            var expected = label == "" ? "" : Labels.ResourceManager.GetString(label);
            // For a blackout, the interval's start is added in short-date form; this interval runs
            // from midnight to midnight of 5 March, so only the date shows.
            Assert.Equal(onBlackout ? $"{expected} {day:d}" : expected, text);
        }

        [Fact]
        public void BlackoutIntervalsOfSeveralDaysShowTheirTimes()
        {
            var start = new DateTime(2026, 3, 9, 13, 0, 0);
            var end = new DateTime(2026, 3, 11, 10, 0, 0);
            var data = new TimeOffRequestDataModel
            {
                RequestFallsOnBlackoutDate = true,
                BlackoutIntervals = new List<BlackoutInterval>
                {
                    new BlackoutInterval { StartDateTime = new DateTime(2026, 3, 5, 8, 0, 0), EndDateTime = new DateTime(2026, 3, 5, 17, 0, 0) },
                    new BlackoutInterval { StartDateTime = start, EndDateTime = end }
                }
            };

            // Intervals are joined by ", ". The one inside 5 March (8:00 to 17:00) shows only its
            // date, while 9 March 13:00 to 11 March 10:00 shows date and time at both ends.
            Assert.Equal($"{Labels.RequestFallsOnBlackoutDateMessage} {new DateTime(2026, 3, 5):d}, {start:d} {start:t} - {end:d} {end:t}",
                TimeOffRequestHelper.ProcessServiceErrorText(data));
        }

        [Fact]
        public void AWorkedDayCountsAdjustedHoursAndSupplementalWages()
        {
            var day = new MyShiftsWorkedDayModel
            {
                WorkedLocations = new List<LocationWorkedModel>
                {
                    new LocationWorkedModel
                    {
                        Shifts = new List<WorkedShiftModel>
                        {
                            new WorkedShiftModel { OriginalHours = 8, AdjustedHours = 2 },
                            new WorkedShiftModel { OriginalHours = 5, AdjustedHours = 4.5, IsAdjusted = true }
                        },
                        SupplementalWages = new List<SupplementalWageModel> { new SupplementalWageModel { Hours = 1.5 }, new SupplementalWageModel { LumpSum = 20 } }
                    },
                    new LocationWorkedModel()
                }
            };

            // 14 = 8 (the unadjusted shift counts its original hours and ignores AdjustedHours 2)
            // + 4.5 (the adjusted shift) + 1.5 supplemental hours; the lump sum of 20 and the
            // empty second location add nothing.
            Assert.Equal(14, ShiftWorkHelper.GetTotalHours(day));
        }

        [Theory]
        [InlineData(14, 0, true, false)]
        [InlineData(0, 25, false, true)]
        [InlineData(14, 25, true, true)]
        [InlineData(0, 0, false, false)]
        public void TheApproveAllTextListsOnlyTotalsAboveZero(double hours, double lumpSum, bool showsHours, bool showsLumpSum)
        {
            // The discard only makes AppSettings.Instance be created before the expected text
            // reads BaseAppSettings.Instance.NumberFormat.
            _ = AppSettings.Instance;
            // Each total above zero gets its own line ending in a newline; then come a blank line,
            // the approve text and a final newline. For 0 and 0, that blank line and the approve
            // text are all that remain.
            var expected = (showsHours ? $"{Labels.TotalHours} {hours.ToString("N", BaseAppSettings.Instance.NumberFormat)}{Environment.NewLine}" : "")
                + (showsLumpSum ? $"{Labels.TotalLump} {lumpSum.ToString("N", BaseAppSettings.Instance.NumberFormat)}{Environment.NewLine}" : "")
                + Environment.NewLine + Labels.ByClickingApprove + Environment.NewLine;

            Assert.Equal(expected, ShiftWorkHelper.GetAllDaysReviewText(hours, lumpSum));
        }

        [Fact]
        public void RequestBodiesCarryTheServersTimeFormats()
        {
            // Time-of-day TimeSpans go out as "HH:mm", cancel times as "yyyy-MM-dd HH:mm", and
            // quiet hours as "HH:mm" with the 1 January date dropped; property names are camel
            // case.
            var timeOff = SerializationHelper.SerializeObject(new SubmitTimeOffRequestApiModel { StartTime = new TimeSpan(8, 30, 0), EndTime = new TimeSpan(17, 5, 0) });
            var cancel = SerializationHelper.SerializeObject(new AvailabilityCancelApiModel { StartTime = new DateTime(2026, 3, 5, 14, 30, 0), EndTime = new DateTime(2026, 3, 5, 22, 0, 0) });
            var quiet = SerializationHelper.SerializeObject(new NotificationSettingsApiModel { DontDisturbFromHour = new DateTime(2026, 1, 1, 22, 0, 0), DontDisturbToHour = new DateTime(2026, 1, 1, 7, 15, 0) });

            Assert.Contains("\"startTime\":\"08:30\"", timeOff);
            Assert.Contains("\"endTime\":\"17:05\"", timeOff);
            Assert.Contains("\"startTime\":\"2026-03-05 14:30\"", cancel);
            Assert.Contains("\"endTime\":\"2026-03-05 22:00\"", cancel);
            Assert.Contains("\"dontDisturbFromHour\":\"22:00\"", quiet);
            Assert.Contains("\"dontDisturbToHour\":\"07:15\"", quiet);
        }

        [Fact]
        public void RepliesAreReadInTheServersTimeFormats()
        {
            var availability = SerializationHelper.DeserializeObject<DefaultAvailabilityApiModel>("{\"allDay\":false,\"startTime\":\"08:30\",\"endTime\":\"17:05\"}");
            var quiet = SerializationHelper.DeserializeObject<NotificationSettingsApiModel>("{\"dontDisturbFromHour\":\"22:00\",\"dontDisturbToHour\":\"07:15\"}");

            Assert.Equal(new TimeSpan(8, 30, 0), availability.StartTime);
            Assert.Equal(new TimeSpan(17, 5, 0), availability.EndTime);
            // The quiet hours come back as DateTime values, and only their time of day is checked,
            // because the text carried no date.
            Assert.Equal(new TimeSpan(22, 0, 0), quiet.DontDisturbFromHour.TimeOfDay);
            Assert.Equal(new TimeSpan(7, 15, 0), quiet.DontDisturbToHour.TimeOfDay);
        }

        private class FailingOnceDownloader : DataDownloader
        {
            private int _downloads;

            /// <summary>
            /// Passes 1 to DataDownloader; the test does not rely on what that value means.
            /// </summary>
            public FailingOnceDownloader() : base(1) { }

            /// <summary>
            /// The first call throws straight away rather than returning a faulted task; the second
            /// returns the count, 2. Interlocked keeps the count right on whichever thread the loop
            /// calls from.
            /// </summary>
            protected override Task<object> DataDownload() => Interlocked.Increment(ref _downloads) == 1
                ? throw new InvalidOperationException("the first download fails")
                : Task.FromResult<object>(_downloads);
        }

        [Fact]
        public async Task TheDownloadLoopGoesOnAfterAFailedDownload()
        {
            var downloader = new FailingOnceDownloader();
            var downloaded = new TaskCompletionSource<object>();
            // TrySetResult, because later downloads raise the event again and a second SetResult
            // would throw; the handler returns that bool wrapped in a finished task.
            downloader.OnDataDownloaded += (sender, args) => Task.FromResult(downloaded.TrySetResult(args.Data));

            downloader.Start();
            // A 10-second limit fails the test if the loop never gets past the failure, instead of
            // hanging the run.
            var done = await Task.WhenAny(downloaded.Task, Task.Delay(10000));
            downloader.Stop();

            Assert.Same(downloaded.Task, done);
            // 2 proves that the failed first download was followed by a second, successful one.
            Assert.Equal(2, downloaded.Task.Result);
        }
    }

    [Collection(AppStateCollection.Name)]
    public class NordaTiaAppRulesTests
    {
        public NordaTiaAppRulesTests()
        {
            // Runs before every test of this class; only the first call can start the app.
            RunningApp.Ensure();
        }

        [Fact]
        public void EveryMapTheAppMakesIsConfigured()
        {
            // The app's start ran BaseApp.InitializeMapper; this checks the maps it built.
            Mapper.AssertConfigurationIsValid();
        }

        [Fact]
        public void ASuccessfulReplyMapsItsData()
        {
            var reply = new ResultApiModel<SideMenuInfoApiModel> { Success = true, Data = new SideMenuInfoApiModel { UnreadMessagesCount = 4, AvatarHash = "abc" } };

            var result = reply.ToServiceResult<SideMenuInfoModel>();

            Assert.True(result.Success);
            Assert.Equal(4, result.Data.UnreadMessagesCount);
            Assert.Equal("abc", result.Data.AvatarHash);
            // On success Error is still an object, just with no Code.
            Assert.Null(result.Error.Code);
        }

        [Theory]
        // Shifts worked (no future weeks): this week goes back only; last week goes forward again.
        [InlineData(0, true, false, true, false)]
        [InlineData(-7, true, false, true, true)]
        // Swap (no past weeks): this week goes forward only; next week goes back again.
        [InlineData(0, false, true, false, true)]
        [InlineData(7, false, true, true, true)]
        public async Task WeekArrowsStopAtTodaysWeekWhereNoFurtherWeeksAreAllowed(int weekDays, bool pastWeeks, bool futureWeeks, bool back, bool forward)
        {
            // The Sunday that starts the week weekDays days from today, since DayOfWeek counts
            // Sunday as 0. Example: on Wednesday 11 March, 0 gives Sunday 8 March and -7 gives 1
            // March.
            var start = DateTime.Today.AddDays(weekDays - (int)DateTime.Today.DayOfWeek);
            // The doubled braces are literal JSON braces; the range ends six days after start, the
            // Saturday.
            var body = $"{{\"success\":true,\"data\":{{\"start\":\"{start:yyyy-MM-dd}\",\"end\":\"{start.AddDays(6):yyyy-MM-dd}\"}}}}";
            // Content-Length is body.Length, which equals its byte count because the text is
            // ASCII. Connection: close matches the listener closing after one answer.
            var answer = $"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}";
            var viewModel = new DateRangeViewModel { IsPastDatesAvailable = pastWeeks, IsFutureDatesAvailable = futureWeeks };
            viewModel.Initialize(start, null);

            // The request count is not needed here; only the view model's state after loading is
            // checked.
            var (loaded, _) = await RunningApp.AgainstServerAnswering(answer, () => viewModel.LoadDateRange());

            Assert.True(loaded);
            Assert.Equal(start, viewModel.InDate);
            Assert.Equal(back, viewModel.IsLeftArrowEnabled);
            Assert.Equal(forward, viewModel.IsRightArrowEnabled);
        }

        /// <summary>
        /// "aB3" (3 characters) and the 21-character row fail length, while 8 to 10 characters
        /// pass; each other row lacks exactly one kind of character.
        /// </summary>
        [Theory]
        [InlineData("abcDEF12", true, true, true, true)]
        [InlineData("aB3", false, true, true, true)]
        [InlineData("abcdefgh1", true, true, false, true)]
        [InlineData("ABCDEFGH1", true, false, true, true)]
        [InlineData("abcdEFGHij", true, true, true, false)]
        [InlineData("abcDEF12abcDEF12abcDE", false, true, true, true)]
        public void ANewPasswordMeetsEachRuleOnItsOwn(string password, bool length, bool lowerCase, bool upperCase, bool number)
        {
            var viewModel = new ChangePasswordViewModel();

            viewModel.NewPasswordViewModel.Text = password;

            Assert.Equal(length, viewModel.LengthRequirementViewModel.Success);
            Assert.Equal(lowerCase, viewModel.LowerCaseRequirementViewModel.Success);
            Assert.Equal(upperCase, viewModel.UpperCaseRequirementViewModel.Success);
            Assert.Equal(number, viewModel.NumberRequirementViewModel.Success);
            // The confirmation field opens only when all four rules pass.
            Assert.Equal(length && lowerCase && upperCase && number, viewModel.ConfirmPasswordViewModel.IsEnabled);
        }

        [Theory]
        [InlineData("old", "Abcdef12", true)]
        [InlineData("old", "Abcdef1", false)]
        [InlineData("old", "Abcdef13", false)]
        [InlineData("", "Abcdef12", false)]
        public void SubmittingAPasswordChangeNeedsTheCurrentOneAndAnExactConfirmation(string current, string confirmation, bool enabled)
        {
            var viewModel = new ChangePasswordViewModel();
            // A valid new password, so the rows vary only the current password and the
            // confirmation: empty current, one character short, or one character different each
            // disable submit.
            viewModel.NewPasswordViewModel.Text = "Abcdef12";
            viewModel.CurrentPasswordViewModel.Text = current;
            viewModel.ConfirmPasswordViewModel.Text = confirmation;

            // Leaving the confirmation field runs the exact-match check that submit runs first.
            viewModel.ConfirmPasswordViewModel.Validate(true);

            Assert.Equal(enabled, viewModel.IsSubmitButtonEnabled);
            Assert.Equal(confirmation == "Abcdef12" ? null : Labels.ConfirmPasswordError, viewModel.ConfirmPasswordViewModel.ErrorText);
        }

        [Theory]
        [InlineData(false, new[] { AvailabilityType.NotAvailable, AvailabilityType.Available })]
        [InlineData(true, new[] { AvailabilityType.NotAvailable, AvailabilityType.Available, AvailabilityType.Preferred })]
        public void PreferredTimeIsOfferedOnlyWhereTheServerAllowsIt(bool preferredTimeEnabled, AvailabilityType[] offered)
        {
            // UserControls is shared by the whole app, so the flag is put back in the finally for
            // the tests that run after this one.
            var controls = AppSettings.Instance.UserControls;
            var saved = controls.PreferredTimeEnabled;
            controls.PreferredTimeEnabled = preferredTimeEnabled;
            try
            {
                // With null, the offered types follow a fixed order, and Preferred comes last and
                // only when the flag is on.
                Assert.Equal(offered, AvalabilityHelper.GetAvalabilityTypes(null).Select(type => type.AvailabilityType));
            }
            finally
            {
                controls.PreferredTimeEnabled = saved;
            }
        }

        [Theory]
        [InlineData(true, 48, 48)]
        [InlineData(false, 2, 3)]
        public void MovingATimeOffStartPastItsEndPushesTheEnd(bool allDay, int startHours, int endHours)
        {
            // Tomorrow at 9:00, the start that both time-off tests move from.
            var day = DateTime.Today.AddDays(1).AddHours(9);
            var viewModel = new TimeOffRequestViewModel();
            viewModel.InitWithDates(DateTime.Today, day);
            viewModel.AllDayViewModel.IsToggled = allDay;

            viewModel.StartTimeViewModel.DateTime = day.AddHours(startHours);

            // All-day: a start 48 hours later drags the end to the same moment. Timed: a start 2
            // hours later puts the end 1 hour after it, at +3.
            Assert.Equal(day.AddHours(endHours), viewModel.EndTimeViewModel.DateTime);
            Assert.True(string.IsNullOrEmpty(viewModel.EndTimeViewModel.Error));
            Assert.True(viewModel.IsSubmitEnabled);
        }

        [Theory]
        [InlineData(true, -24, true)]
        [InlineData(true, 0, false)]
        [InlineData(false, 0, true)]
        [InlineData(false, -1, true)]
        [InlineData(false, 1, false)]
        public void ATimeOffEndBeforeItsStartIsRefused(bool allDay, int endHours, bool refused)
        {
            var day = DateTime.Today.AddDays(1).AddHours(9);
            var viewModel = new TimeOffRequestViewModel();
            viewModel.InitWithDates(DateTime.Today, day);
            viewModel.AllDayViewModel.IsToggled = allDay;

            // All-day rows refuse an end a day early but accept one equal to the start; timed rows
            // refuse equal or earlier ends and accept an end 1 hour later.
            viewModel.EndTimeViewModel.DateTime = day.AddHours(endHours);
            viewModel.CheckTime(false);

            // Each mode has its own label: the strict one for timed requests, where the end must
            // come after the start.
            var error = allDay ? Labels.TimeOffRequestEndDateError : Labels.TimeOffRequestEndDateStrictError;
            Assert.Equal(refused ? error : string.Empty, viewModel.EndTimeViewModel.Error);
            Assert.Equal(!refused, viewModel.IsSubmitEnabled);
        }
    }
}

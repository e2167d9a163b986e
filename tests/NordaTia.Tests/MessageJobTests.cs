/*
 * Drives the message center end to end. Each test starts a logged-in app run, opens the list from
 * the side menu's message item, and taps commands on the view models. It then checks both what the
 * screens show and the server's thread state. Asynchronous effects are awaited with
 * Phone.MainQueue.WaitUntil, usually followed by run.Settle, and reads of server threads take the
 * state's Sync lock. The background refresh is forced by resetting the list downloader's
 * last-download time through reflection, and toasts are caught by a watcher attached before the
 * action that shows them. The last test checks DataDownloader's retry and stop behaviour on its
 * own, through a counting subclass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Common.UI.CustomControls;
using OptionWithBubbleCellViewModel = Common.UI.ViewModels.Master.OptionWithBubbleCellViewModel;
using NordaTia.Infrastructure.Sync;
using NordaTia.Resources.Multilingual;
using NordaTia.Server;
using NordaTia.StandIns;
using NordaTia.ViewModels.Master;
using NordaTia.ViewModels.MessageCenter;
using NordaTia.ViewModels.MessageDetails;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.NewMessage;
using Xamarin.Forms;
using Xunit;

namespace NordaTia.Tests
{
    /// <summary>Message center: anna's inbox holds four seeded threads, three of them unread; her sent list one.</summary>
    public class MessageJobTests
    {
        /// <summary>
        /// Employee ids. Anna is the logged-in user, checked in UnreadBy, InboxArchived and as a
        /// recipient; Jonas is a send target and audience member.
        /// </summary>
        private const long Anna = 1001, Jonas = 1002;

        [Fact]
        public void InboxAndSentListsLoadFromTheSideMenuSurviveATabSwitchDuringTheDownloadAndRefreshInTheBackground()
        {
            // The using declaration disposes the run when the test method ends, so each test
            // starts from its own fresh login.
            using var run = AppRun.LoggedIn();

            // The user taps Sent before the inbox has come.
            MessageCenterViewModel list;
            // While this lock is held, server work that takes the same lock waits. The inbox
            // download is therefore still pending when the tab switches to Sent.
            lock (run.Server.State.Sync)
            {
                // The unsettled opener only waits for the page to appear, since the page's
                // downloads cannot finish under the held lock.
                list = OpenMessageCenterUnsettled(run);
                // The first pause lets the page's first download start before the switch. The
                // second lets the switch be processed before the lock is released.
                Thread.Sleep(300);
                // The tab flag is written on the main queue, the thread the view model's bindings
                // run on.
                Phone.MainQueue.Invoke(() => list.IsInboxSelected = false);
                Thread.Sleep(300);
            }
            // Once the lock is released the pending downloads complete. Waiting for any row and
            // then settling lets the last response decide the list, and that list must be the sent
            // one.
            Assert.True(Phone.MainQueue.WaitUntil(() => list.Items.Count > 0, TimeSpan.FromSeconds(10)));
            run.Settle();
            // Exactly one row, typed as a sent row: no inbox row from the interrupted download may
            // be left in the list.
            var sent = Assert.IsType<SentMessageItemViewModel>(Assert.Single(list.Items));
            Assert.Equal("Swap question", sent.Model.Subject);
            Assert.Equal("Erik Sand", sent.Recipient.ToString());
            // No exception may have reached the main queue while the download was interrupted.
            Assert.Empty(Phone.MainQueue.Errors);

            run.Do(() => list.IsInboxSelected = true);
            // Inbox rows are newest first in the seed. The three unread threads show both in the
            // list counter and on the side-menu badge.
            Assert.Equal(new[] { "Milk order", "Barista training", "Holiday schedule", "Swap question" }, Subjects(list));
            Assert.Equal(3, list.UnreadMessageCount);
            Assert.Equal(3, Badge(run));
            Assert.True(list.IsSentEnabled);
            Assert.False(list.IsNoMessagesVisible);

            // A message arrives; a minute later the list has it on top.
            ErikSends(run, "Fridge repair", Anna);
            // Without this reset the next background download would wait out its interval after
            // the last one.
            AMinutePasses(list);
            // Four seeded rows plus the new one give 5, and the unread count goes from 3 to 4 with
            // the new thread on top.
            Assert.True(Phone.MainQueue.WaitUntil(() => list.Items.Count == 5, TimeSpan.FromSeconds(5)));
            run.Settle();
            Assert.Equal("Fridge repair", Subjects(list).First());
            Assert.Equal(4, list.UnreadMessageCount);
        }

        [Fact]
        public void TheSentTabFallsBackToTheInboxOnceSendingIsNoLongerAllowed()
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            run.Do(() => list.IsInboxSelected = false);
            Assert.Single(list.Items);

            // Only the server is changed here. The forced background download must then carry the
            // change back, switching the list to the inbox and disabling the Sent tab.
            run.Server.State.SetSendAllowed(false);
            AMinutePasses(list);

            // Both conditions are waited for together, because the tab switch and the reload of
            // the four inbox rows arrive from the same refresh.
            Assert.True(Phone.MainQueue.WaitUntil(() => list.IsInboxSelected && list.Items.Count == 4, TimeSpan.FromSeconds(5)));
            run.Settle();
            Assert.False(list.IsSentEnabled);
            // After the fallback, no sent row may remain in the list.
            Assert.All(list.Items, item => Assert.IsType<InboxMessageItemViewModel>(item));
        }

        [Fact]
        public void TappingAThreadShowsItsMessagesAndRecipientsAndMarksItRead()
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);

            // Opening a thread from the inbox also marks it read on the server; that mark arrives
            // asynchronously and is awaited further down.
            var details = OpenThread(run, list, "Holiday schedule");
            var header = details.HeaderViewModel;
            Assert.Equal("Holiday schedule", header.Subject);
            Assert.False(header.IsHighImportance);
            var message = Assert.Single(details.Messages);
            Assert.Equal("Erik Sand", message.SenderName);
            Assert.StartsWith("The holiday schedule is posted.", message.MessageText);
            // One message: the recipients show; the group opens to its members.
            Assert.True(header.IsRecipientsVisible);
            var group = Assert.Single(header.Recipients);
            Assert.Equal("All employees", group.Name);
            // ShowGroupCommand toggles. The first tap with the group's id expands it, and the
            // second tap with the same id collapses it.
            run.Tap(header.ShowGroupCommand, group.Id);
            Assert.True(header.IsGroupVisible);
            Assert.Equal("All employees", header.Group);
            // GroupRecipients is formatted text with separator spans between the names; dropping
            // the ", " spans leaves the names in order.
            Assert.Equal(new[] { "Anna Berg", "Jonas Lind", "Maria Holm" }, header.GroupRecipients.Spans.Select(s => s.Text).Where(t => t != ", "));
            run.Tap(header.ShowGroupCommand, group.Id);
            Assert.False(header.IsGroupVisible);
            Assert.True(details.IsReplyMessageEnabled);
            // The wait polls the server thread's UnreadBy set until the user's id is gone from it.
            Assert.True(Phone.MainQueue.WaitUntil(() => !ServerThread(run, "Holiday schedule").UnreadBy.Contains(Anna), TimeSpan.FromSeconds(5)));

            run.Tap(details.BackCommand);
            // Back returns to the list, and the view model is read again from the current screen
            // rather than reused from before.
            list = run.Screen<MessageCenterViewModel>();
            // Three unread minus the one just read leaves 2 on both the badge and the list
            // counter.
            Assert.True(Phone.MainQueue.WaitUntil(() => Badge(run) == 2, TimeSpan.FromSeconds(5)));
            Assert.Equal(2, list.UnreadMessageCount);
            Assert.True(Row(list, "Holiday schedule").Model.IsRead);

            // Two messages, oldest first: no recipients header.
            details = OpenThread(run, list, "Swap question");
            // Messages are listed oldest first: the user's own question, then the reply.
            Assert.Equal(new[] { "Anna Berg", "Erik Sand" }, details.Messages.Select(m => m.SenderName));
            Assert.False(details.HeaderViewModel.IsRecipientsVisible);
            Assert.True(Phone.MainQueue.WaitUntil(() => !ServerThread(run, "Swap question").UnreadBy.Contains(Anna), TimeSpan.FromSeconds(5)));

            // The same thread from the sent list: no reply box, no read marks.
            run.Tap(details.BackCommand);
            list = run.Screen<MessageCenterViewModel>();
            run.Do(() => list.IsInboxSelected = false);
            // The sent list holds exactly one row, and its tap opens the same thread in sent mode.
            run.Tap(list.Items.OfType<SentMessageItemViewModel>().Single().TapCommand);
            details = run.Screen<MessageDetailsViewModel>();
            Assert.False(details.IsFromInbox);
            Assert.Equal(new[] { "Can I swap shifts with someone next week?", "Yes, use the Swap button on the shift." }, details.Messages.Select(m => m.MessageText));
            Assert.False(details.IsReplyMessageEnabled);
            // In sent mode no message shows a read mark, and the reply box is disabled.
            Assert.All(details.Messages, m => Assert.False(m.IsRead));
        }

        [Fact]
        public void AReplyIsSentAndJoinsTheThreadAndAnEmptyOrUnsentReplyIsNotSent()
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            var details = OpenThread(run, list, "Barista training");
            // The seeded thread has two messages, and an empty reply box keeps Send hidden.
            Assert.Equal(2, details.Messages.Count());
            Assert.False(details.IsSendButtonVisible);

            run.Do(() => details.ReplyMessage = "See you at two");
            Assert.True(details.IsSendButtonVisible);
            run.Tap(details.SendCommand);

            // The reply is posted to the server and appended to the open thread, so 2 messages
            // become 3, the last one marked as the user's own.
            Assert.True(Phone.MainQueue.WaitUntil(() => details.Messages.Count() == 3, TimeSpan.FromSeconds(5)));
            var reply = details.Messages.Last();
            Assert.Equal("See you at two", reply.MessageText);
            Assert.True(reply.IsSentByCurrentUser);
            Assert.Equal("See you at two", ServerThread(run, "Barista training").Messages.Last().Text);
            // A successful send resets the reply box to an empty string, which hides Send again.
            Assert.Equal(string.Empty, details.ReplyMessage);
            Assert.False(details.IsSendButtonVisible);

            // Typed and wiped: the button hides again.
            run.Do(() => details.ReplyMessage = "x");
            run.Do(() => details.ReplyMessage = string.Empty);
            Assert.False(details.IsSendButtonVisible);

            // A reply not sent is kept for the thread and comes back.
            run.Do(() => details.ReplyMessage = "Can I bring a friend?");
            // Leaving with text in the box stores it for this thread; the text is restored on
            // reopening, and the server still holds 3 messages.
            run.Tap(details.BackCommand);
            list = run.Screen<MessageCenterViewModel>();
            details = OpenThread(run, list, "Barista training");
            Assert.Equal("Can I bring a friend?", details.ReplyMessage);
            Assert.Equal(3, ServerThread(run, "Barista training").Messages.Count);
        }

        [Fact]
        public void ArchivingFromTheSwipeOrTheDetailsRemovesTheRowWithTheToast()
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            // The watcher must exist before the archive tap, because toasts are recorded only as
            // they are added to the page.
            var toasts = new ToastWatch(run.Page);

            // An inbox row's swipe offers a single Archive action; its command parameter is passed
            // along as the view would pass it.
            var action = Assert.Single(Row(list, "Milk order").RightActions);
            Assert.Equal(Labels.Archive, action.Text);
            run.Tap(action.Command, action.CommandParameter);

            // The toast marks the end of archiving. Settling afterwards lets the row removal apply
            // before the subjects are compared.
            Assert.True(Phone.MainQueue.WaitUntil(() => toasts.Last == Labels.SentToArchiveMessage, TimeSpan.FromSeconds(5)));
            run.Settle();
            Assert.Equal(new[] { "Barista training", "Holiday schedule", "Swap question" }, Subjects(list));
            // Archiving from the inbox adds the user's id to the thread's InboxArchived set on the
            // server.
            Assert.Contains(Anna, ServerThread(run, "Milk order").InboxArchived);

            var details = OpenThread(run, list, "Holiday schedule");
            // Archiving from the details page returns to the list, so the list is read from the
            // screen again.
            run.Tap(details.ArchiveMessageCommand);
            list = run.Screen<MessageCenterViewModel>();
            // The second toast carries the same text as the first, so the count reaching 2 is what
            // shows it arrived.
            Assert.True(Phone.MainQueue.WaitUntil(() => toasts.Seen.Count == 2, TimeSpan.FromSeconds(5)));
            run.Settle();
            Assert.Equal(Labels.SentToArchiveMessage, toasts.Last);
            Assert.Equal(new[] { "Barista training", "Swap question" }, Subjects(list));
            Assert.Contains(Anna, ServerThread(run, "Holiday schedule").InboxArchived);

            // The only sent message archived: the sent list is empty and says so.
            run.Do(() => list.IsInboxSelected = false);
            // Sent rows also offer one swipe action, which archives the sent copy.
            action = Assert.Single(list.Items.OfType<SentMessageItemViewModel>().Single().RightActions);
            run.Tap(action.Command, action.CommandParameter);
            Assert.True(Phone.MainQueue.WaitUntil(() => list.IsNoMessagesVisible, TimeSpan.FromSeconds(5)));
            Assert.Empty(list.Items);
            // For the sender, archiving sets the thread's single SentArchived flag rather than
            // adding to a set.
            Assert.True(ServerThread(run, "Swap question").SentArchived);
        }

        [Fact]
        public void ANewMessageGoesToItsRecipientAndTheSentListWithTheToast()
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            var toasts = new ToastWatch(run.Page);

            run.Tap(list.NewMessageCommand);
            var message = run.Screen<NewMessageViewModel>();
            // With no recipient yet, Send is off.
            Assert.False(message.IsSendButtonEnabled);
            // The helper ticks the row, checks Done on the way, saves and comes back to this same
            // new-message screen.
            var sendTo = ChooseRecipient(run, message, "Jonas Lind");
            Assert.Equal("Jonas Lind", message.Recipients);
            // A recipient but neither subject nor text: Send stays off.
            Assert.False(message.IsSendButtonEnabled);
            run.Do(() => message.Subject = "Coffee beans");
            // A recipient and a subject are enough to enable Send; the text and high importance
            // are added afterwards and checked on the server.
            Assert.True(message.IsSendButtonEnabled);
            run.Do(() => message.Message = "New beans arrive Monday.");
            run.Do(() => message.IsHighImportance = true);

            // The choice is kept in the local store: the list opens with it checked.
            run.Tap(message.SelectRecipientsCommand);
            // Reopening the recipient list shows the earlier choice ticked; going back without
            // saving keeps it.
            sendTo = run.Screen<SendToViewModel>();
            Assert.Equal(new[] { "Jonas Lind" }, sendTo.Items.Where(i => i.IsChecked).Select(i => i.Text));
            run.Tap(sendTo.BackCommand);
            message = run.Screen<NewMessageViewModel>();

            run.Tap(message.SendCommand);

            list = run.Screen<MessageCenterViewModel>();
            // Sending returns to the list, and the success toast confirms the server accepted the
            // message.
            Assert.True(Phone.MainQueue.WaitUntil(() => toasts.Last == Labels.SendSuccess, TimeSpan.FromSeconds(5)));
            var sent = ServerThread(run, "Coffee beans");
            Assert.Equal("New beans arrive Monday.", sent.Messages.Single().Text);
            Assert.True(sent.High);
            // Routes.InboxOf computes the colleague's inbox from server state, so the thread being
            // in it means it was routed to that recipient.
            Assert.Contains(sent, Routes.InboxOf(run.Server.State, run.Server.State.Emp(Jonas)));
            run.Do(() => list.IsInboxSelected = false);
            // The newest sent thread comes first in the sent list.
            Assert.Equal("Coffee beans", ((SentMessageItemViewModel)list.Items.First()).Model.Subject);

            // Sent: the next message starts without recipients.
            run.Do(() => list.IsInboxSelected = true);
            run.Tap(list.NewMessageCommand);
            // After a send the stored recipients are cleared to an empty string, not null.
            Assert.Equal(string.Empty, run.Screen<NewMessageViewModel>().Recipients);
        }

        [Fact]
        public void WhenSendingIsNotAllowedTheNewMessageButtonAlertsAndTheListHidesIt()
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            Assert.True(list.IsSentEnabled);

            // Only the server changes; the app still shows the Sent tab enabled when the button is
            // tapped.
            run.Server.State.SetSendAllowed(false);
            run.Tap(list.NewMessageCommand);

            // The tap raises an alert with the send-disabled text instead of opening a new
            // message.
            Assert.Equal(Labels.SendDisabled, run.LastAlert.Message);
            Assert.Equal(Labels.Alert, run.LastAlert.Title);
            // The same list instance stays on screen, so no new-message page was pushed.
            Assert.Same(list, run.Screen<MessageCenterViewModel>());
            // The Sent tab is disabled afterwards, asynchronously.
            Assert.True(Phone.MainQueue.WaitUntil(() => !list.IsSentEnabled, TimeSpan.FromSeconds(5)));
        }

        [Theory]
        [InlineData("Only a subject", null)]
        [InlineData(null, "Only a text")]
        public void EitherASubjectOrATextIsEnoughToSend(string subject, string text)
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            run.Tap(list.NewMessageCommand);
            var message = run.Screen<NewMessageViewModel>();
            // The assertion at the end shows that choosing this entry puts the colleague's id in
            // the thread's audience.
            ChooseRecipient(run, message, "Cook");
            run.Do(() =>
            {
                // In each case one of the two values is null.
                message.Subject = subject;
                message.Message = text;
            });
            Assert.True(message.IsSendButtonEnabled);

            run.Tap(message.SendCommand);

            run.Screen<MessageCenterViewModel>();
            // The new thread is the last one in server state.
            var sent = run.Server.State.Threads.Last();
            // A null subject or text is stored on the server as an empty string.
            Assert.Equal(subject ?? string.Empty, sent.Subject);
            Assert.Equal(text ?? string.Empty, sent.Messages.Single().Text);
            Assert.Contains(Jonas, sent.Audience);
        }

        [Theory]
        [InlineData("   ", true, "A subject or a text is required")]
        [InlineData("Swap", false, "Sending messages is not allowed")]
        public void AMessageTheServerRefusesShowsTheReasonAndClosesWithoutTheToast(string subject, bool sendAllowed, string reason)
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            var toasts = new ToastWatch(run.Page);
            run.Tap(list.NewMessageCommand);
            var message = run.Screen<NewMessageViewModel>();
            ChooseRecipient(run, message, "Maria Holm");
            run.Do(() => message.Subject = subject);
            // A subject of spaces still enables Send in the app, so the refusal in that case can
            // only come from the server.
            Assert.True(message.IsSendButtonEnabled);
            // The thread count taken before sending proves afterwards that nothing was created.
            var threads = run.Server.State.Threads.Count;
            // The setting is applied after the form is filled, so only the send request meets it.
            run.Server.State.SetSendAllowed(sendAllowed);

            run.Tap(message.SendCommand);

            // The server's reason is shown word for word; the screen then returns to the list with
            // no toast.
            Assert.Equal(reason, run.LastAlert.Message);
            run.Screen<MessageCenterViewModel>();
            Assert.Empty(toasts.Seen);
            Assert.Equal(threads, run.Server.State.Threads.Count);
        }

        [Fact]
        public void AnUnsentNewMessageAsksBeforeItIsDroppedAndComesBackAfterTheAppIsRestarted()
        {
            using var run = AppRun.LoggedIn();
            var list = OpenMessageCenter(run);
            run.Tap(list.NewMessageCommand);
            var message = run.Screen<NewMessageViewModel>();
            ChooseRecipient(run, message, "Erik Sand");
            run.Do(() =>
            {
                message.Subject = "Late tomorrow";
                message.Message = "The bus is on strike.";
            });

            // The queued reply answers the next dialog; No keeps the draft and the screen.
            Phone.Screen.Replies.Enqueue(Common.Resources.Multilingual.CommonLabels.No);
            run.Tap(message.BackCommand);
            Assert.Equal(Labels.CancelMessageTitle, run.LastAlert.Title);
            Assert.Same(message, run.Screen<NewMessageViewModel>());

            // The phone puts the app away and later starts it again.
            Phone.Sleep();
            // After the relaunch the app opens on the new-message screen with the draft restored.
            // Send is on because a recipient and both fields are present.
            run.Launch();

            message = run.Screen<NewMessageViewModel>();
            Assert.Equal("Late tomorrow", message.Subject);
            Assert.Equal("The bus is on strike.", message.Message);
            Assert.Equal("Erik Sand", message.Recipients);
            Assert.True(message.IsSendButtonEnabled);

            // Yes drops it, recipients included.
            run.Tap(message.BackCommand);
            list = run.Screen<MessageCenterViewModel>();
            run.Tap(list.NewMessageCommand);
            message = run.Screen<NewMessageViewModel>();
            // After the drop, the recipients are an empty string while the subject is back to
            // null, the state of a fresh form.
            Assert.Equal(string.Empty, message.Recipients);
            Assert.Null(message.Subject);
        }

        [Fact]
        public async System.Threading.Tasks.Task ADownloadThatFailedOrWasStoppedIsRunAgainOnTheNextCall()
        {
            // Each DataDownload call returns its own call number, so the numbers delivered to
            // OnDataDownloaded show which calls got through.
            var downloader = new CountingDownloader();
            var seen = new List<object>();
            downloader.OnDataDownloaded += (sender, args) =>
            {
                seen.Add(args.Data);
                return System.Threading.Tasks.Task.CompletedTask;
            };

            // Call 1 fails and its exception propagates to the caller. Call 2 returns 2, and only
            // that value is delivered, so a failed call raises no event.
            downloader.FailNext = true;
            await Assert.ThrowsAnyAsync<Exception>(downloader.RunDataDownload);
            await downloader.RunDataDownload();
            Assert.Equal(new object[] { 2 }, seen);

            // Stopped: a call meanwhile is cancelled; once started again the next call downloads.
            downloader.Start();
            Assert.True(SpinWait.SpinUntil(() => seen.Count == 2, TimeSpan.FromSeconds(5)));
            downloader.Stop();
            // While stopped, a direct call is cancelled before reaching DataDownload. The restart
            // then delivers 4 rather than 5.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(downloader.RunDataDownload);
            downloader.Start();
            Assert.True(SpinWait.SpinUntil(() => seen.Count == 3, TimeSpan.FromSeconds(5)));
            downloader.Stop();
            // 2 is the retry after the failure, 3 the first start and 4 the restart; the cancelled
            // call used no number.
            Assert.Equal(new object[] { 2, 3, 4 }, seen);
        }

        private sealed class CountingDownloader : DataDownloader
        {
            /// <summary>
            /// Counts every entry into DataDownload, failed ones included, and serves as the
            /// downloaded value.
            /// </summary>
            private int _calls;

            public CountingDownloader() : base(60)
            {
            }

            public bool FailNext { get; set; }

            protected override System.Threading.Tasks.Task<object> DataDownload()
            {
                _calls++;
                // FailNext fails exactly one call and then clears itself, so the following call
                // succeeds.
                if (FailNext)
                {
                    FailNext = false;
                    throw new InvalidOperationException("no network");
                }
                return System.Threading.Tasks.Task.FromResult<object>(_calls);
            }
        }

        private static MasterPageViewModel Menu(AppRun run)
        {
            // The side menu is found among all shown pages by its binding context; the run
            // argument is not used.
            return Phone.Screen.ShownPages.Select(p => p.BindingContext).OfType<MasterPageViewModel>().First();
        }

        /// <summary>
        /// The message-center entry is picked by its ClassId, and its Count is the unread badge
        /// read by Badge.
        /// </summary>
        private static OptionWithBubbleCellViewModel MenuItem(AppRun run) =>
            (OptionWithBubbleCellViewModel)Menu(run).Options.Single(o => o.ClassId == "MenuItem_MessageCenter");

        private static long Badge(AppRun run) => MenuItem(run).Count;

        private static MessageCenterViewModel OpenMessageCenter(AppRun run)
        {
            var item = MenuItem(run);
            // The item is passed as the command parameter, the same value the menu row would pass.
            run.Tap(item.Command, item);
            return run.Screen<MessageCenterViewModel>();
        }

        /// <summary>The side-menu tap without waiting for the page's downloads (the server may be held).</summary>
        private static MessageCenterViewModel OpenMessageCenterUnsettled(AppRun run)
        {
            // Unlike OpenMessageCenter, this executes the command directly on the main queue and
            // waits only for the page's binding context, not for its downloads.
            var item = MenuItem(run);
            Thread.Sleep(350);
            Phone.MainQueue.Invoke(() => item.Command.Execute(item));
            Assert.True(Phone.MainQueue.WaitUntil(() => Phone.Screen.CurrentPage?.BindingContext is MessageCenterViewModel));
            return Phone.MainQueue.Invoke(() => (MessageCenterViewModel)Phone.Screen.CurrentPage.BindingContext);
        }

        private static InboxMessageItemViewModel Row(MessageCenterViewModel list, string subject) =>
            list.Items.OfType<InboxMessageItemViewModel>().Single(i => i.Model.Subject == subject);

        private static IEnumerable<string> Subjects(MessageCenterViewModel list) =>
            list.Items.OfType<InboxMessageItemViewModel>().Select(i => i.Model.Subject).ToList();

        private static MessageDetailsViewModel OpenThread(AppRun run, MessageCenterViewModel list, string subject)
        {
            run.Tap(Row(list, subject).TapCommand);
            return run.Screen<MessageDetailsViewModel>();
        }

        /// <summary>"Send to" row, one recipient ticked, Done; back on the new message.</summary>
        private static SendToViewModel ChooseRecipient(AppRun run, NewMessageViewModel message, string name)
        {
            run.Tap(message.SelectRecipientsCommand);
            var sendTo = run.Screen<SendToViewModel>();
            Assert.False(sendTo.HasChanges);
            var row = sendTo.Items.Single(i => i.Text == name);
            run.Tap(row.CheckCommand);
            Assert.True(sendTo.HasChanges);
            run.Tap(row.CheckCommand);
            // Nobody ticked: Done is off.
            Assert.False(sendTo.HasChanges);
            run.Tap(row.CheckCommand);
            run.Tap(sendTo.SaveCommand);
            Assert.Same(message, run.Screen<NewMessageViewModel>());
            return sendTo;
        }

        private static MsgThread ServerThread(AppRun run, string subject)
        {
            // The lock keeps this read consistent while server requests change the threads.
            lock (run.Server.State.Sync)
                return run.Server.State.Threads.Single(t => t.Subject == subject);
        }

        /// <summary>Erik's message to one employee, as the server's message route stores it.</summary>
        private static void ErikSends(AppRun run, string subject, long to)
        {
            var state = run.Server.State;
            lock (state.Sync)
            {
                // The thread is written the way the server stores one. The recipient group, the
                // audience and the unread set all name the single recipient, so it lands in that
                // inbox as unread.
                var thread = new MsgThread { Id = state.NewId(), From = 1004, Subject = subject, To = { state.Group("ACCOUNT", to) }, Audience = { to }, UnreadBy = { to } };
                thread.Messages.Add(new Msg { Id = state.NewId(), From = 1004, Text = "The fridge is fixed.", At = state.Now });
                state.Threads.Add(thread);
            }
        }

        /// <summary>The list's background download waits a minute after the last one; this is that minute gone.</summary>
        private static void AMinutePasses(MessageCenterViewModel list)
        {
            // The downloader field is private, so reflection reaches it on this list instance.
            var downloader = typeof(MessageCenterViewModel).GetField("_messagesDownloader", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            // DateTime.MinValue makes the time since the last download exceed any interval, so the
            // next background tick downloads at once.
            typeof(DataDownloader).GetField("_lastDownloadTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(downloader, DateTime.MinValue);
        }

        /// <summary>The toasts put on the page, caught as they are added (a toast stays 3 s).</summary>
        private sealed class ToastWatch
        {
            /// <summary>
            /// A concurrent queue, because toasts are enqueued on the main queue while the test
            /// thread reads them.
            /// </summary>
            private readonly ConcurrentQueue<string> _seen = new ConcurrentQueue<string>();

            public ToastWatch(Page page)
            {
                // The handler is attached on the main queue. Every ToastView added anywhere under
                // the page records its label texts joined with "|".
                Phone.MainQueue.Invoke(() => page.DescendantAdded += (sender, e) =>
                {
                    if (e.Element is ToastView toast)
                        _seen.Enqueue(string.Join("|", Labels(toast)));
                });
            }

            /// <summary>
            /// Returns a snapshot array, so callers can count and index it while more toasts
            /// arrive.
            /// </summary>
            public IReadOnlyList<string> Seen => _seen.ToArray();

            /// <summary>
            /// Null when no toast has been seen yet.
            /// </summary>
            public string Last => _seen.LastOrDefault();

            /// <summary>
            /// Walks the logical children depth first and yields each label's text in tree order.
            /// </summary>
            private static IEnumerable<string> Labels(Element element)
            {
                if (element is Label label)
                    yield return label.Text;
                foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var text in Labels(child))
                    yield return text;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Api.Abstract;
using Common.Api.Concreate;
using Common.Api.Interfaces;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Services;
using NordaTia.Infrastructure.PushNotification;
using NordaTia.Server;
using NordaTia.StandIns;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xunit;

// The app and the stand-in phone are one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NordaTia.Tests
{
    /// <summary>
    /// One run of the app as host/Program.cs starts it, in its own local folder, against the stub
    /// server started in-process on a free loopback port. A test drives the page in front the way
    /// taps and typing do: it sets bound properties and executes bound commands.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        // The stub server answers on this process's thread pool, and each of the app's requests
        // holds a pool thread while it waits (WebWorkerService sends synchronously). The apps of
        // the earlier tests stay subscribed in this process, so one side-menu change sends a
        // request from each of them at once; with the pool's usual start the server then waits
        // for it to grow, for tens of seconds.
        static AppRun() => ThreadPool.SetMinThreads(256, 256);

        private AppRun(StubServer server, string home)
        {
            Server = server;
            Home = home;
        }

        public StubServer Server { get; }

        public string Home { get; }

        public Page Page
        {
            get
            {
                Settle();
                return Phone.Screen.CurrentPage;
            }
        }

        public Dialog LastAlert => Phone.Screen.LastAlert;

        /// <summary>A new app in a new local folder; the employer subscribed unless told otherwise.</summary>
        public static AppRun Start(bool subscribed = true)
        {
            var server = StubServer.Start();
            server.State.SetMobileSubscription(subscribed);
            var run = new AppRun(server, Path.Combine(Path.GetTempPath(), "nordatia-test-" + Guid.NewGuid().ToString("N")));
            run.Launch();
            return run;
        }

        /// <summary>A new app whose user entered the server address and logged in as anna.</summary>
        public static AppRun LoggedIn()
        {
            var run = Start();
            run.EnterServerAddress();
            run.LogIn();
            run.Screen<NordaTia.ViewModels.MySchedule.MyScheduleViewModel>();
            return run;
        }

        /// <summary>The element and its descendants that are shown (their own visibility and their parents').</summary>
        public static IEnumerable<Element> Shown(Element element)
        {
            if (element is VisualElement v && !v.IsVisible)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
            foreach (var e in Shown(child))
                yield return e;
        }

        /// <summary>What host/Program.cs does before and at the start.</summary>
        public void Launch()
        {
            Environment.SetEnvironmentVariable("NORDATIA_HOME", Home);
            Directory.CreateDirectory(Home);
            BaseApp.LocalDirectory = Home;
            Phone.Install();
            DependencyService.Register<IWebWorkerService, WebWorkerService>();
            DependencyService.Register<IFileManagerService, FileManagerService>();
            // A new process: no push-token handler of an earlier app is left on the push service.
            typeof(Plugin.FirebasePushNotification.FirebasePushNotificationStandIn)
                .GetField("OnTokenRefresh", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current, null);
            CrossFirebasePushNotification.Current.OnNotificationOpened -= OpenNotification;
            CrossFirebasePushNotification.Current.OnNotificationOpened += OpenNotification;
            Phone.Start(() => new App());
            Settle();
        }

        /// <summary>
        /// The app goes to the background, its process ends, and the host starts it again on the
        /// same local folder: what only lived in memory (the cookie jar) is gone.
        /// </summary>
        public void Relaunch()
        {
            Phone.Sleep();
            Settle();
            BaseApiService.Cookies = new System.Net.CookieCollection();
            Launch();
        }

        /// <summary>The host's handler of a tapped push notification (host/Program.cs).</summary>
        private static async void OpenNotification(object sender, FirebasePushNotificationResponseEventArgs e) =>
            await IoC.Container.Resolve<PushNotificationManager>().ProcessAsync(e.Data.ToDictionary(x => x.Key, x => x.Value?.ToString())).ConfigureAwait(true);

        /// <summary>The page in front, once its view model is of type T.</summary>
        public T Screen<T>() where T : class
        {
            Assert.True(Phone.MainQueue.WaitUntil(() => Phone.Screen.CurrentPage?.BindingContext is T, TimeSpan.FromSeconds(20)),
                $"expected {typeof(T).Name} in front, saw {Phone.Screen.CurrentPage?.GetType().Name}");
            return Page.BindingContext as T;
        }

        /// <summary>Runs on the main thread, as a touch does, and waits until the app settles.</summary>
        public void Do(Action action)
        {
            Phone.MainQueue.Invoke(action);
            Settle();
        }

        /// <summary>
        /// A tap on a control bound to the command. ThreadSafeCommand ignores a second tap within
        /// 300 ms, so a tap waits that long first.
        /// </summary>
        public void Tap(ICommand command, object parameter = null)
        {
            Thread.Sleep(350);
            Do(() => command.Execute(parameter));
        }

        public void Settle() => Phone.MainQueue.WaitIdle();

        /// <summary>First launch: Continue on the push-permission page, then the server address.</summary>
        public void EnterServerAddress()
        {
            Tap(Screen<NordaTia.ViewModels.Clarification.AllowNotificationsViewModel>().ButtonCommand);
            Tap(Screen<NordaTia.ViewModels.Login.LoginViewModel>().OpenHostNamePageCommand);
            var form = Screen<Common.UI.ViewModels.HostName.HostNameViewModel>().HostNameFormViewModel;
            Tap(form.ChangeModeCommand);
            Do(() => form.HostName = Server.Url);
            Tap(form.SaveCommand);
        }

        /// <summary>Types the user name and password on the login page and taps Log In.</summary>
        public void LogIn(string user = "anna", string password = "Anna-2026")
        {
            var form = Screen<NordaTia.ViewModels.Login.LoginViewModel>().LoginFormViewModel;
            Do(() =>
            {
                form.Username = user;
                form.Password = password;
            });
            Tap(form.LoginCommand);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}

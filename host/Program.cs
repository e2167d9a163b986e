// The host's part of the Android activity (001_Common's BaseMainActivity, 006_NordaTiaDroid), which
// can't run here: the app's local folder, the stand-in phone, the services nothing registers, then
// NordaTia.App started on the phone's main thread until Ctrl+C or quit. The console stands in for the
// screen and the touch (stubs/Device/ConsoleUser.cs).
using System;
using System.IO;
using System.Linq;
using Autofac;
using Common;
using Common.Api.Concreate;
using Common.Api.Interfaces;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Services;
using NordaTia.Infrastructure.PushNotification;
using NordaTia.StandIns;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;

// NORDATIA_HOME, else ~/.nordatia; set for the stand-ins (Stubs.StubFolder) to read the same folder.
var home = Environment.GetEnvironmentVariable("NORDATIA_HOME");
if (string.IsNullOrEmpty(home))
	Environment.SetEnvironmentVariable("NORDATIA_HOME", home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nordatia"));
Directory.CreateDirectory(home);
BaseApp.LocalDirectory = home;

Phone.Install();
DependencyService.Register<IWebWorkerService, WebWorkerService>();
DependencyService.Register<IFileManagerService, FileManagerService>();
// A tapped push notification: its data, as text, to the app's PushNotificationManager.
CrossFirebasePushNotification.Current.OnNotificationOpened += async (sender, e) =>
	await IoC.Container.Resolve<PushNotificationManager>().ProcessAsync(e.Data.ToDictionary(x => x.Key, x => x.Value?.ToString())).ConfigureAwait(true);

ConsoleUser.Start();
Console.CancelKeyPress += (sender, e) =>
{
	e.Cancel = true;
	Phone.MainQueue.Stop();
};
Phone.Start(() => new NordaTia.App());
Phone.MainQueue.WaitForStop();

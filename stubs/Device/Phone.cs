// The stand-in phone in place of the Android head (Forms.Init in 001_Common's BaseMainActivity and
// the registrations of 001_Common/src/Droid, 003_CommonUIDroid and 006_NordaTiaDroid): Install puts
// Xamarin.Forms' platform services, the phone's screen and the Android DependencyService stand-ins
// in place; Start does what the activity does with the app.
using System;
using System.Collections.Generic;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	public static class Phone
	{
		private static readonly object Gate = new object();
		private static readonly List<string> Opened = new List<string>();

		/// <summary>The main (UI) thread's queue.</summary>
		public static MainQueue MainQueue { get; private set; }

		/// <summary>The screen: the pages shown, and the dialogs shown and answered.</summary>
		public static Screen Screen { get; private set; }

		/// <summary>Every URL the app asked the phone to open (browser, store, settings), oldest first.</summary>
		public static IReadOnlyList<string> OpenedUrls
		{
			get { lock (Gate) return Opened.ToArray(); }
		}

		/// <summary>
		/// Installs the phone once per process: main thread, Xamarin.Forms' platform services and
		/// device info, and the Android DependencyService implementations.
		/// </summary>
		public static void Install()
		{
			lock (Gate)
			{
				if (MainQueue != null)
					return;
				MainQueue = new MainQueue();
				Device.PlatformServices = new PlatformServices(MainQueue);
				Device.Info = new PhoneDeviceInfo();
				Device.SetIdiom(TargetIdiom.Phone);
				Device.SetFlags(new string[0]);
				Device.SetFlowDirection(FlowDirection.LeftToRight);
				Color.SetAccent(Color.FromHex("#ff33b5e5"));
				if (ExpressionSearch.Default == null)
					ExpressionSearch.Default = new ClosureSearch();
				DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
				DependencyService.Register<IDeserializer, Deserializer>();

				DependencyService.Register<Common.Services.AnalyticsService, AnalyticsService>();
				DependencyService.Register<IDeviceInfoService, DeviceInfoService>();
				DependencyService.Register<INotificationService, NotificationService>();
				DependencyService.Register<IRalbeTiaService, RalbeTiaService>();
				DependencyService.Register<IImageCompressor, ImageCompressor>();
				DependencyService.Register<IViewSizeProvider, ViewSizeProvider>();

				Screen = new Screen(MainQueue);
			}
		}

		/// <summary>
		/// Starts the app on the main thread as the Android activity does: analytics started, the
		/// application created and loaded onto the screen, then OnStart and the resume's time format.
		/// Returns once that has run; the first page appears right after, on the main thread.
		/// </summary>
		public static T Start<T>(Func<T> createApplication, string appCenterId = "stand-in") where T : Application
		{
			Install();
			return MainQueue.Invoke(() =>
			{
				Common.Services.AnalyticsService.Instance.Initialize(appCenterId);
				var application = createApplication();
				Screen.Show(application);
				application.SendStart();
				(application as Common.BaseApp)?.UpdateTimeFormat(DependencyService.Get<IDeviceInfoService>().Is24HourFormat);
				return application;
			});
		}

		/// <summary>
		/// Typing into a field: the Android renderer's EditText keeps at most the field's MaxLength
		/// characters (its length filter), and the rest of the typed text is not taken.
		/// </summary>
		public static void Type(InputView field, string text) => MainQueue.Invoke(() =>
			field.Text = text != null && text.Length > field.MaxLength ? text.Substring(0, field.MaxLength) : text);

		/// <summary>The app goes to the background (home key): OnSleep, as the activity's OnStop sends it.</summary>
		public static void Sleep() => MainQueue.Invoke(() => Screen.Application.SendSleep());

		/// <summary>The app comes back to the front: OnResume, then the resume's time format.</summary>
		public static void Resume() => MainQueue.Invoke(() =>
		{
			var application = Screen.Application;
			application.SendResume();
			(application as Common.BaseApp)?.UpdateTimeFormat(DependencyService.Get<IDeviceInfoService>().Is24HourFormat);
		});

		internal static void RecordOpenedUrl(string url, string how)
		{
			lock (Gate)
				Opened.Add(url);
			Console.WriteLine($"[phone] open {url} ({how})");
		}
	}
}

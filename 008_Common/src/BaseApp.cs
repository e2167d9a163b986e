/*
 * Boots a Xamarin.Forms application. The protected constructor first runs Initialize, which sets
 * the main color and app type, fills the common-page navigation table, configures AutoMapper,
 * builds the Autofac container into IoC.Container, and then reads the server URL and device id.
 * The constructor then tries to restore a saved session from the AppSettings setting. With a
 * logged-in user it rebuilds BaseAppSettings.Instance and opens the release notes or last saved
 * page; otherwise it opens the Login page, and on an exception the Home page. On sleep the
 * navigation stack and settings are saved so that a later start can restore them, and static
 * helpers push common pages and log out.
 */
using Autofac;
using AutoMapper;
using Common.Api.Abstract;
using Common.DB.Concrete;
using Common.DB.Interfaces;
using Common.Enums;
using Common.Extensions;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Converters;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.Localization;
using Common.Infrastructure.Localization.Interfaces;
using Common.Infrastructure.PageRestore;
using Common.Infrastructure.PerformanceMonitoring;
using Common.Infrastructure.Services.Interfaces;
using Common.Models;
using Common.Resources;
using Common.Services;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common
{
	public abstract class BaseApp : Application
	{
		#region Static

		/// <summary>
		/// Created when the type is first initialized and stopped in OnStart, so the reported start
		/// time runs from class initialization to the first start.
		/// </summary>
		private static Stopwatch AppStartStopwatch { get; } = Stopwatch.StartNew();

		public static string LocalDirectory { get; set; }

		/// <summary>
		/// Root page chosen by the constructor. The Nav factory registered in RegisterServices
		/// reads NavPage.Navigation only when Nav is first resolved, so NavPage must be set by
		/// then.
		/// </summary>
		public static NavigationPage NavPage { get; set; }

		/// <summary>
		/// Possible actions to jump between common pages 
		/// </summary>
		protected static Dictionary<CommonPageIndex, Func<Page>> NavActionsBetweenCommonPages { get; } = new Dictionary<CommonPageIndex, Func<Page>>();

		/// <summary>
		/// Release notes can be shown only if the concrete app registered a factory for that page
		/// in InitializeCommonPagesNavigation.
		/// </summary>
		public static bool IsReleaseNotesPageExist => NavActionsBetweenCommonPages.Keys.Contains(CommonPageIndex.ReleaseNotes);

		/// <summary>
		/// True only when the page exists and the current version differs from the last saved one,
		/// so an unchanged version never shows release notes.
		/// </summary>
		public static bool NeedDisplayReleaseNotes => IsReleaseNotesPageExist && VersionInfo.CurrentVersion != VersionInfo.LastSavedVersion;

		/// <summary>
		/// Each restored page is inserted before the previously inserted one, so with pages A then
		/// B the stack becomes B, A, current page.
		/// </summary>
		public static async Task RestorePagesAsync(IEnumerable<Page> restoredPages)
		{
			var prevPage = NavPage.CurrentPage;

			if (restoredPages != null)
			{
				foreach (var page in restoredPages)
				{
					Nav.Instance.InsertPageBefore(page, prevPage);
					prevPage = page;
				}
			}
			else if(BaseApiService.HasSession)
			{
				// With no saved pages but a live session, this pushes Home or release notes and
				// then calls RemoveAll with false, where LogOut passes removeRootPage true.
				// ConfigureAwait(true) resumes on the captured context before the removal.
				await PushCommonPage(NeedDisplayReleaseNotes ? CommonPageIndex.ReleaseNotes : CommonPageIndex.Home).ConfigureAwait(true);
				await Nav.Instance.RemoveAll(false).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Does nothing when the index has no registered factory. The factory delegate itself, not
		/// a created page, is passed to Nav.Push.
		/// </summary>
		public static async Task PushCommonPage(CommonPageIndex index)
		{
			if (NavActionsBetweenCommonPages.TryGetValue(index, out var action))
			{
				await Nav.Instance.Push(action).ConfigureAwait(false);
			}
		}

        [Obsolete("Use IErrorHandler implementation instead.")]
		public static async Task ShowError(ServiceResult result, string title = null)
		{
			await ErrorHandler.ShowErrorAsync(result, title).ConfigureAwait(false);
		}

		/// <summary>
		/// Turns off connection checks, then starts the service logout and the navigation to Login
		/// as two separate background tasks. The caller returns at once, and the two tasks do not
		/// wait for each other.
		/// </summary>
		public static void LogOut()
		{
			// Stop status checking
			BaseAppSettings.Instance.NeedToCheckConnectionStatus = false;

			Task.Run(() => {
				_ = IoC.Container.Resolve<ILoginService>().LogoutAsync().ConfigureAwait(false);
			});

			// Jump in async task, to be sure that it's always called correctly
			Task.Run(async () => {
				// Jump to Login screen before user will get screen with empty data
				await PushCommonPage(CommonPageIndex.Login).ConfigureAwait(false);

				// Login is pushed before the removal, so a page remains on screen while the older
				// pages, root included, are cleared.
				await Nav.Instance.RemoveAll(removeRootPage: true).ConfigureAwait(false);
			});
		}

		/// <summary>
		/// Writes to the localization settings resolved from the container, so InitializeIoC must
		/// have run first.
		/// </summary>
		public void UpdateTimeFormat(bool is24HoursTimeFormat)
		{
			LocalizationSettings.Is24HoursTimeFormat = is24HoursTimeFormat;
		}

		#endregion

		#region Public

		protected override void OnStart()
		{
			base.OnStart();

			// Stopping and then reading ElapsedMilliseconds reports the startup time as an
			// AppStartMetric; a later OnStart would report the same stopped value again.
			AppStartStopwatch.Stop();

			IoC.Container.Resolve<IPerformanceTracker>().Track<AppStartMetric>(AppStartStopwatch.ElapsedMilliseconds);
		}

		/// <summary>
		/// Order matters: SettingsService and LocalizationSettings resolve from IoC.Container, so
		/// they are usable only after InitializeIoC below.
		/// </summary>
		protected void Initialize()
		{
			AppResources.Colors.AppMainColor = AppMainColor;

			AppSettingsInstance.ApplicationType = AppType;

			// Before restore pages states, because in process of pages restoring new pages may be added to this collection
			InitializeCommonPagesNavigation();

			InitializeMapper();

			// Derived apps add their registrations through the RegisterServices override before
			// the container is built. InitializeAppSpecific runs afterwards and can resolve from
			// the container.
			InitializeIoC();

			InitializeAppSpecific();

			BaseApiService.ServerUrl = SettingsService.GetSetting(SettingType.ServerUrl);
			// Stays null when no IDeviceInfoService is registered with DependencyService.
			BaseAppSettings.DeviceId = DependencyService.Get<IDeviceInfoService>()?.GetDeviceId();
		}

		/// <summary>
		/// Use this method instead of default static constructor to initialize app specific services
		/// </summary>
		protected virtual void InitializeAppSpecific()
		{
			
		}

		protected override void OnSleep()
		{
			// The page stack is saved before the settings JSON is written, and the constructor
			// reads both back on the next start.
			PageRestoreManager.SavePagesState(Nav.Instance.NavigationStack);
			StoreAppSettings();

			base.OnSleep();
		}

		protected void StoreAppSettings()
		{
			// Serializes the whole concrete settings object with Json.NET. The constructor reads
			// it back as AppSettingsType and clears the stored value.
			var json = JsonConvert.SerializeObject(AppSettingsInstance);
			SettingsService.SetSetting(SettingType.AppSettings, json);
		}

		/// <summary>
		/// async void, so callers do not wait for it. Only FullyRestored re-inserts saved pages;
		/// other results do nothing unless an override handles them.
		/// </summary>
		protected virtual async void OnAppStateRestored(AppStateRestoreResult result)
		{
			if (result == AppStateRestoreResult.FullyRestored)
			{
				var restoredPages = PageRestoreManager.ExtractSavedPages();
				await RestorePagesAsync(restoredPages).ConfigureAwait(false);
			}
		}

		#endregion

		#region Protected

		protected BaseApp()
		{
			Initialize();

			try
			{
				var savedSettings = SettingsService.GetSetting(SettingType.AppSettings);

				if(!string.IsNullOrEmpty(savedSettings))
				{
					// The saved settings are cleared before they are used, so a later start will
					// not find them again, even if restoring throws.
					SettingsService.SetSetting(SettingType.AppSettings, null);

					// Without a current user the code falls through to the Login page.
					var currentUser = IoC.Container.Resolve<ILoginService>().CurrentUser;

					if(currentUser != null)
					{
						// Update Cookies from json string to BaseApiService.Cookies
						SettingsService.GetJsonSetting<IList<System.Net.Cookie>>(SettingType.Cookies).ForEach(BaseApiService.Cookies.Add);

						// Replaces the singleton through its internal setter, using the concrete
						// settings type and a converter for color values.
						BaseAppSettings.Instance = 
							(BaseAppSettings)JsonConvert.DeserializeObject(savedSettings, AppSettingsType, new ColorJsonCreationConverter());

						// Logged in means the restored CurrentLocation has a nonzero key.
						if (AppSettingsInstance.IsCurrentUserLoggedIn)
						{
							AnalyticsService.Instance.SetUser(currentUser);

							// Release notes take priority over the last saved page.
							// OnAppStateRestored then inserts the remaining saved pages beneath
							// the chosen page.
							NavPage = NeedDisplayReleaseNotes ?
								new NavigationPage(NavActionsBetweenCommonPages[CommonPageIndex.ReleaseNotes]()) :
								new NavigationPage(PageRestoreManager.ExtractLastSavedPage());

							OnAppStateRestored(AppStateRestoreResult.FullyRestored);

							if (!string.IsNullOrWhiteSpace(currentUser.SiteName))
							{
								// For example, UserId 42 with SiteName Main gives 42#Main.
								var userId = $"{currentUser.UserId}#{currentUser.SiteName}";
								var ralbeTiaService = DependencyService.Get<IRalbeTiaService>();
								ralbeTiaService.SetLanguage(LanguageCodeAttributeHelper.GetRalbeTiaLanguage(this.LocalizationSettings.CurrentLanguage));
								ralbeTiaService.Start(userId);
							}

							// Returning skips the Login fallback, while the finally block still
							// assigns MainPage.
							return;
						}
					}
				}

				// Reached when no settings were saved, no user is current, or the restored
				// settings are not logged in.
				NavPage = new NavigationPage(NavActionsBetweenCommonPages[CommonPageIndex.Login]());

				OnAppStateRestored(AppStateRestoreResult.NotRestored);
			}
			catch
			{
				// Any exception in the restore path, including a missing Login factory, falls back
				// to the Home page.
				NavPage = new NavigationPage(NavActionsBetweenCommonPages[CommonPageIndex.Home]());

				OnAppStateRestored(AppStateRestoreResult.PartiallyRestored);
			}
			finally
			{
				MainPage = NavPage;
			}
		}

		/// <summary>
		/// These properties resolve from the container on every access, so they work only after
		/// InitializeIoC.
		/// </summary>
		protected static IErrorHandler ErrorHandler => IoC.Container.Resolve<IErrorHandler>();

		protected ISettingsService SettingsService => IoC.Container.Resolve<ISettingsService>();

		protected ILocalizationSettings LocalizationSettings => IoC.Container.Resolve<ILocalizationSettings>();

		protected abstract Type AppSettingsType { get; }

		protected abstract Xamarin.Forms.Color AppMainColor { get; }

		/// <summary>
		/// Must fill NavActionsBetweenCommonPages. The constructor indexes Login and Home directly,
		/// and a missing key throws.
		/// </summary>
		protected abstract void InitializeCommonPagesNavigation();

		protected abstract Type DBSchemeVersionType { get; }

		protected abstract ApplicationType AppType { get; }

		protected abstract BaseAppSettings AppSettingsInstance { get; }

		/// <summary>
		/// Registers singletons. The single PerformanceTracker instance is registered together with
		/// its PageTracker, so both resolve from the same tracker. An override that skips base
		/// loses all of these registrations.
		/// </summary>
		protected virtual void RegisterServices(ContainerBuilder builder)
		{
			var performanceTracker = new PerformanceTracker();
			builder.RegisterInstance<IPerformanceTracker>(performanceTracker);
			builder.RegisterInstance(performanceTracker.PageTracker);

			// One RealmManager instance serves both IRealmManager and IDBManager;
			// LocalizationManager below is shared the same way.
			builder.RegisterType<RealmManager>()
				   .As<IRealmManager>()
				   .As<IDBManager>()
				   .SingleInstance();
			
			builder.RegisterType<SettingsDBService>()
			       .SingleInstance();

			builder.RegisterType<UserDBService>()
				   .SingleInstance();

			builder.RegisterType<LocationDBService>()
				   .SingleInstance();

			builder.RegisterType<Infrastructure.DataServices.SettingsService>()
				   .As<ISettingsService>()
				   .SingleInstance();

			builder.RegisterType<DefaultErrorHandler>()
				   .As<IErrorHandler>()
				   .SingleInstance();

			builder.RegisterType<LanguagesProvider>()
				   .As<ILanguagesProvider>()
				   .SingleInstance();

			builder.RegisterType<LocalizationManager>()
				   .As<ILocalizationSettings, IResourceBinder>()
				   .SingleInstance();

			// The lambda runs on first resolution, not at registration, so NavPage can still be
			// null while the container is built.
			builder.Register(context => new Nav(NavPage.Navigation)).SingleInstance();
		}

		protected virtual void InitializeNotificationService()
		{
			// When a logged-in user already has a stored previous token, the login service is
			// called with that previous token. The stored token is replaced by the new one
			// whatever the result, and only inside that branch.
			CrossFirebasePushNotification.Current.OnTokenRefresh += async (source, e) =>
			{
				var token = e.Token;

				if (!string.IsNullOrEmpty(token))
				{
					Console.WriteLine($"FCM token: {token}");

					if (!string.IsNullOrEmpty(AppSettingsInstance.PreviousFCMToken) && AppSettingsInstance.IsCurrentUserLoggedIn)
					{
						var res = await IoC.Container.Resolve<ILoginService>().UpdateTokenAsync(AppSettingsInstance.PreviousFCMToken).ConfigureAwait(false);

						AppSettingsInstance.PreviousFCMToken = token;

						Console.WriteLine(res ? "FCM token successfully updated" : "FCM token can't be updated!");
					}
				}
			};

			DependencyService.Resolve<INotificationService>().Initialize();
		}

		#endregion

		#region Private

		[SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Called in Initialize() only")]
		private void InitializeMapper()
		{
			var alreadyInitialized = false;
			try
			{
				// Reading Mapper.Instance can throw before initialization, and the empty catch
				// treats that case as not initialized.
				alreadyInitialized = Mapper.Instance != null;
			}
			catch { }

			if (!alreadyInitialized)
			{
				Mapper.Initialize(config => {
					// AutoMapper 8 tries Enumerable's extension methods, private ones included, on
					// source types; since .NET 7 those hold generic methods whose constraints it does
					// not check (MaxInteger, MaxFloat), and Initialize throws. Only the public ones
					// are meant for mapping.
					((List<System.Reflection.MethodInfo>)typeof(AutoMapper.Profile).GetField("_sourceExtensionMethods", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
						.GetValue(config)).RemoveAll(method => !method.IsPublic);

					// Adds every Profile subclass found outside AutoMapper's own assembly.
					typeof(AutoMapper.Profile).GetAllDerivedTypes().Where(t => t.Assembly != typeof(AutoMapper.Profile).Assembly).ForEach(config.AddProfile);
				});

				// Mappings are compiled and validated at startup, so a bad profile fails here
				// rather than at its first use.
				Mapper.Configuration.CompileMappings();

				Mapper.AssertConfigurationIsValid();
			}
		}

		[SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Called in Initialize() only")]
		private void InitializeIoC()
		{
			var builder = new ContainerBuilder();

			RegisterServices(builder);

			// Each call replaces IoC.Container with a newly built container.
			IoC.Container = builder.Build();
		}

		#endregion
	}
}

/*
 * Supplies the shared base application with this app's settings type, main colour, database scheme
 * version and application type. It registers the app's services as singletons in the Autofac
 * container and adds its label resources to localization. It also maps the Login and Home
 * navigation targets to this app's pages. On construction it queues a one-time prompt for
 * notifications: if notifications were already requested, the notification service starts;
 * otherwise an explanation page is pushed and the request is recorded.
 */
using Autofac;
using Common;
using Common.Enums;
using Common.Infrastructure;
using Common.Infrastructure.Localization.Interfaces;
using Common.Services;
using NordaTia.Api.Services;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Managers;
using NordaTia.Infrastructure.PushNotification;
using NordaTia.Pages.Clarification;
using NordaTia.Pages.Login;
using NordaTia.Pages.Master;
using static NordaTia.Resources.AppResources.Colors;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using LoginService = NordaTia.Infrastructure.DataServices.LoginService;
using Common.Resources.Multilingual;
using NordaTia.Resources.Multilingual;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.DataServices.Interfaces;

namespace NordaTia
{
	public class App : Common.UI.BaseApp
	{
		protected override System.Type AppSettingsType => typeof(AppSettings);

		protected override Color AppMainColor => AppColors.MainOrange;

		protected override System.Type DBSchemeVersionType => typeof(DBSchemeVersion);

		protected override ApplicationType AppType => ApplicationType.ESPMobile;
		/// <summary>
		/// The instance comes from AppSettings.Instance, which the base settings class builds with
		/// the factory set in AppSettings' static constructor.
		/// </summary>
		protected override BaseAppSettings AppSettingsInstance => AppSettings.Instance;

		public App() : base()
		{
			// The check is queued on the main thread rather than run inline because it may push a
			// page, and page navigation has to happen on the UI thread.
			Device.BeginInvokeOnMainThread(RequestPermissions);
		}

		#region Protected 

		protected override void InitializeAppSpecific()
		{
			base.InitializeAppSpecific();

			// Both the shared CommonLabels and this app's Labels resource types are handed to
			// localization, so text can be looked up in either set.
			IoC.Container.Resolve<ILocalizationSettings>().SetupResources(
				typeof(CommonLabels), typeof(Labels));
		}


		#region Protected Methods

		protected override void RegisterServices(ContainerBuilder builder)
		{
			// Base registrations come first. In Autofac the last registration of a service wins by
			// default, so the ILoginService and IErrorHandler registrations below take precedence
			// over any made in the base.
			base.RegisterServices(builder);

			//Login
			builder.RegisterType<LoginApiService>().SingleInstance();
			// LoginService is the NordaTia DataServices type through the alias. It is exposed only
			// as ILoginService, so callers must resolve the interface rather than the concrete
			// class.
			builder.RegisterType<LoginService>().As<ILoginService>().SingleInstance();
			builder.RegisterType<SideMenuApiService>().SingleInstance();
			builder.RegisterType<SideMenuService>().SingleInstance();


			//My Schedule
			builder.RegisterType<MyScheduleApiService>().SingleInstance();
			builder.RegisterType<MyScheduleService>().SingleInstance();


			//Shift Swap
			builder.RegisterType<AvailableShiftsApiService>().SingleInstance();
			builder.RegisterType<AvailableShiftsService>().SingleInstance();

			//Message Center
			builder.RegisterType<MessageCenterApiService>().SingleInstance();
			builder.RegisterType<MessageCenterService>().SingleInstance();
			// The message center's database services are registered by their concrete types, each
			// as one shared instance.
			builder.RegisterType<DB.Concrete.RecipientDBService>().SingleInstance();
			builder.RegisterType<DB.Concrete.DraftMessageDBService>().SingleInstance();
			builder.RegisterType<DB.Concrete.RegionDBService>().SingleInstance();

			//Profile
			builder.RegisterType<ProfileApiService>().SingleInstance();
			builder.RegisterType<DB.Concrete.SecurityQuestionDBService>().SingleInstance();
			builder.RegisterType<ProfileService>().SingleInstance();

			//EmployeeList
			builder.RegisterType<EmployeeListApiService>().SingleInstance();
			builder.RegisterType<EmployeeListService>().SingleInstance();

			//MyShiftsWorked
			builder.RegisterType<MyShiftsWorkedApiService>().SingleInstance();
			builder.RegisterType<MyShiftsWorkedService>().SingleInstance();

			//MyTime
			builder.RegisterType<MyTimeApiService>().SingleInstance();
			builder.RegisterType<MyTimeService>().SingleInstance();

			//PushNotificationManager
			builder.RegisterType<PushNotificationManager>().SingleInstance();

			//ServerMaintenanceManager
			builder.RegisterType<ServerMaintenanceManager>().SingleInstance();
			//UpdateAppManager
			builder.RegisterType<UpdateAppManager>().SingleInstance();

			//ErrorHandler
			builder.RegisterType<ErrorHandler>().As<IErrorHandler>().SingleInstance();

		}


		protected override void InitializeCommonPagesNavigation()
		{
			base.InitializeCommonPagesNavigation();

			// These entries replace the factories the base filled in. Each is a lambda, so every
			// navigation to Login or Home builds a new page.
			NavActionsBetweenCommonPages[CommonPageIndex.Login] = () => new LoginPage();

			NavActionsBetweenCommonPages[CommonPageIndex.Home] =
				() => new Pages.Master.MasterDetailPage();
		}


		#endregion

		#endregion

		#region Private Methods

		async void RequestPermissions()
		{
			// The list of permissions already asked for is stored as a JSON setting. When nothing
			// has been saved yet, the result is null and becomes an empty list, so Contains and
			// Add below still work.
			var permissions = SettingsService.GetJsonSetting
					<IList<MobilePermission>>(SettingType.RequestedPermissions)
					?? new List<MobilePermission>();

			var notificationServiceRegistered = permissions.Contains(MobilePermission.Notifications);

			// The list records that the user was already asked, not that they agreed. In that case
			// the service is started directly, without showing the page again.
			if (notificationServiceRegistered)
			{
				InitializeNotificationService();
			}
			else
			{
				//Show info that we want to register for PN
				await Nav.Instance.Push(() => new AllowNotificationsPage { Command = new Command(InitializeNotificationService) }).ConfigureAwait(false);
				// The permission is added after the push completes, whatever the user does on the
				// page, so the page is shown at most once. ConfigureAwait(false) means this
				// continuation may run off the main thread.
				permissions.Add(MobilePermission.Notifications);
				SettingsService.SetJsonSetting(SettingType.RequestedPermissions, permissions);
			}
		}

		#endregion


	}
}

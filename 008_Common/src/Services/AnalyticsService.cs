using System;
using System.Collections.Generic;

using Xamarin.Forms;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Common.Analytics;
using Common.Api.Abstract;
using Common.Models;
using System.Globalization;

namespace Common.Services
{
	/// <summary>
	/// Service for collecting application usage statistics
	/// </summary>
	public abstract class AnalyticsService
	{
		/// <summary>
		/// Resolved through DependencyService on every access, so a platform subclass must be
		/// registered before first use.
		/// </summary>
		public static AnalyticsService Instance => DependencyService.Get<AnalyticsService>();

		/// <summary>
		/// Flag for determining whether service is initialized or not.
		/// </summary>
		public static bool IsInitialized { get; protected set; }

		/// <summary>
		/// Flag for switching between AppCenter and Firebase sending events. True = Firebase is used
		/// </summary>
		public static bool IsFirebaseAnalyticsUsed { get; set; } = true;

		/// <summary>
		/// Tracks thrown handled exceptions in AppCenter
		/// </summary>
		public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
		{
			// Sent straight to AppCenter Crashes and not gated on IsInitialized, unlike event and
			// screen tracking.
			Crashes.TrackError(exception, properties, attachments);
		}

		/// <summary>
		/// Tracks performance events in AppCenter (have to be predefined events. Used as tagging application parameters)
		/// </summary>
		public static void TrackPerformanceEvent(PerformanceEvent performanceEvent)
		{
			// A null event is rejected here rather than passed on to AppCenter.
			if (performanceEvent == null)
				throw new ArgumentNullException(nameof(performanceEvent));

			Microsoft.AppCenter.Analytics.Analytics.TrackEvent(performanceEvent.Name, performanceEvent.Properties);
		}

		/// <summary>
		/// Initializes analytics services
		/// </summary>
		/// <param name="appCenterId">AppCenter analytics app id</param>
		public void Initialize(string appCenterId)
		{
			//initialize appCenter sdk
			InitializeAppCenterAnalytics(appCenterId);

			//initialize firebase analytics. should be initialized after AppCenter sdk
			InitializeFirebaseAnalytics();

			// Set only after both SDKs are started; until then TrackEvent and TrackScreen silently
			// drop calls.
			IsInitialized = true;
		}

		/// <summary>
		/// Tracks predefined events. Each used event must be registered in application's unique event store having key-value structure
		/// </summary>
		public void TrackEvent(AnalyticsEvent analyticsEvent)
		{
			// Events raised before Initialize are dropped, not queued.
			if (!IsInitialized)
				return;

			// Only the Firebase path works; clearing IsFirebaseAnalyticsUsed makes every call
			// throw.
			if (IsFirebaseAnalyticsUsed)
				SendFirebaseAnalyticsEvent(analyticsEvent);
			else
				throw new NotImplementedException("Event tracking in AppCenter is not implemented");
		}

		/// <summary>
		/// Tracks screen change events 
		/// </summary>
		public void TrackScreen(string screenName)
		{
			// Null or empty screen names are ignored, so untitled pages produce no screen event.
			if (!IsInitialized || string.IsNullOrEmpty(screenName))
				return;

			// Prefixed with the application name, e.g. "MyApp" and "Login" become "MyApp.Login".
			TrackScreenFirebaseAnalytics(BaseAppSettings.ApplicationName + "." + screenName);
		}

		/// <summary>
		/// Pushes 1) UserID 2) ServerUrl to AppCenter. 
		/// </summary>
		public void SetUser(UserModel user)
		{
			// value must be nullable to determine whether UserID is set or not
			long? userId = user?.UserId;
			// Invariant culture keeps the id free of locale digit grouping; no user gives an empty
			// string.
			var analyticsUserId = userId?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;

			// An unset server URL is sent as an empty string rather than null.
			var serverUrl = BaseApiService.ServerUrl ?? string.Empty;

			// The same id goes both to AppCenter and to the subclass's user properties.
			AppCenter.SetUserId(analyticsUserId);
			SetUserProperty("UserID", analyticsUserId);
			SetUserProperty("ServerUrl", serverUrl);
		}

		/// <summary>
		/// Implemented per platform, which decides where the property is stored.
		/// </summary>
		public abstract void SetUserProperty(string name, string value);

		protected abstract void InitializeAppCenterAnalytics(string analyticsAppId);
		protected abstract void InitializeFirebaseAnalytics();

		protected abstract void SendFirebaseAnalyticsEvent(AnalyticsEvent analyticsEvent);
		protected abstract void TrackScreenFirebaseAnalytics(string screenName);
	}
}

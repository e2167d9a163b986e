// Stands in for Common.Droid.DependencyService.AnalyticsService (001_Common/src/Droid), which sends
// to Firebase Analytics and starts App Center: here each call writes one line to the console.
using System;
using System.Linq;
using Common.Analytics;

namespace NordaTia.StandIns
{
	public class AnalyticsService : Common.Services.AnalyticsService
	{
		public override void SetUserProperty(string name, string value)
		{
			Console.WriteLine($"[analytics] user property {name} = {value}");
		}

		protected override void InitializeAppCenterAnalytics(string analyticsAppId)
		{
			Console.WriteLine($"[analytics] App Center started for {analyticsAppId}");
		}

		protected override void InitializeFirebaseAnalytics()
		{
		}

		protected override void SendFirebaseAnalyticsEvent(AnalyticsEvent analyticsEvent)
		{
			var properties = analyticsEvent.GetProperties();
			Console.WriteLine($"[analytics] event {analyticsEvent.Name}: Label = {analyticsEvent.GetLabel()}, Value = {analyticsEvent.GetValue()}"
				+ string.Concat(properties.Select(p => $", {p.Key} = {p.Value}")));
		}

		protected override void TrackScreenFirebaseAnalytics(string screenName)
		{
			Console.WriteLine($"[analytics] screen {screenName}");
		}
	}
}

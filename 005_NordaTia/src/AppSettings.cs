/*
 * Holds this app's settings as one shared instance: the static constructor gives the base class a
 * factory, and the typed Instance casts the base instance back. It adds user-control and calendar
 * settings and a minimum server version.
 */
using Common;
using NordaTia.Api.Models;
using NordaTia.ViewModels.MyTime.Calendar;
using System;

namespace NordaTia
{
	public class AppSettings : BaseAppSettings
	{
		public UserControls UserControls { get; set; }

		public CalendarSettings CalendarSettings { get; set; }

		static AppSettings()
		{
			InitInstanceFunc = () => new AppSettings();
		}

		private AppSettings() : base()
		{
			UserControls = new UserControls();
			CalendarSettings = new CalendarSettings();
		}

		public new static AppSettings Instance => BaseAppSettings.Instance as AppSettings;

		public override Core.Models.Version MinServerVersion => Core.Models.Version.Parse("2.4.3");
	}
}

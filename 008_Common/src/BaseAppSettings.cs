/*
 * Holds the app's shared settings in a lazily created singleton whose concrete type a derived
 * class supplies through InitInstanceFunc. BaseApp serializes the instance to JSON on sleep and
 * swaps in the deserialized copy through the internal setter on start. Persisted state lives in
 * the instance properties, while the static members derive values such as the application name and
 * server compatibility from Instance.
 */
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure.PageRestore;
using Core.Enums;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Version = Core.Models.Version;

namespace Common
{
	public abstract class BaseAppSettings
	{
		#region Static

		public static string ApplicationName => ApplicationTypeHelper.GetApplicationName(Instance.ApplicationType);

		public static long CorporateLocationId => 1;

		public static bool ShouldCheckOsVersion { get; set; }

		public static string DeviceId { get; set; }

		/// <summary>
		/// Checks Instance.ServerVersion against MinServerVersion through IsCompatibleWith.
		/// </summary>
		public static bool IsServerVersionSupported => IsCompatibleWith(Instance.MinServerVersion);

		#endregion

		#region Instance

		public bool CanShowSelectLocation { get; set; }

		public virtual string DBConnectionPath { get; }

		public KeyValuePair<long, string> CurrentUser { get; set; }

		public KeyValuePair<long, string> CurrentLocation { get; set; }

		/// <summary>
		/// Login is derived from the location alone: a default CurrentLocation with key 0 counts as
		/// logged out, whatever CurrentUser holds.
		/// </summary>
		public bool IsCurrentUserLoggedIn => CurrentLocation.Key != 0;

		public string LocationCode { get; set; }

		public ApplicationType ApplicationType { get; set; }

		public PermissionType Permissions { get; set; }

		public bool IsReadOnlyMode { get; set; }

		public List<PageRestoreInfo> PageRestoreStack { get; set; }

		public bool IsTemperatureTypeFahrenheit { get; set; }

		/// <summary>
		/// Derived from the flag, so false gives Celsius.
		/// </summary>
		public TemperatureUnitType TemperatureUnitType => IsTemperatureTypeFahrenheit ? TemperatureUnitType.Fahrenheit : TemperatureUnitType.Celsius;

		public bool NeedToCheckConnectionStatus { get; set; }

		public Thickness SafeArea { get; set; }

		public string PreviousFCMToken { get; set; }

		/// <summary>
		/// Virtual so a derived app can require a different minimum server version.
		/// </summary>
		public virtual Version MinServerVersion => Version.Parse("05.00.05.08");

		public Version ServerVersion { get; set; }

		public string LocationDateFormat { get; set; }

		[Obsolete("Move to CultureInfo.Current and use standard ToString method instead")]
		public NumberFormatInfo NumberFormat { get; set; }

		#endregion

		#region Methods

		public static bool IsCompatibleWith(Version version)
		{
			return Instance.ServerVersion.IsVersionCompatible(version);
		}

		#endregion

		#region Protected

		protected BaseAppSettings()
		{
			
		}

		/// <summary>
		/// Must be set before Instance is first read, as the error text below describes; otherwise
		/// the getter throws NotImplementedException.
		/// </summary>
		protected static Func<BaseAppSettings> InitInstanceFunc;

		#endregion

		#region Private

		private static BaseAppSettings _instance;

		private static readonly object _lockObject = new object();

		private static readonly string InitErrorMessage =
		$@"Can't instantiate {nameof(BaseAppSettings)} implementation. It's necessary to specify {nameof(InitInstanceFunc)} in static constructor of {nameof(BaseAppSettings)} implementation." +
		$"{Environment.NewLine}{Environment.NewLine}" +
		$"EXAMPLE:{Environment.NewLine}" +
		$@"static AppSettings(){Environment.NewLine}" +
		"{" + Environment.NewLine +
		"\t" + $"{nameof(InitInstanceFunc)} = () => new AppSettings();{Environment.NewLine}" +
		"}" + Environment.NewLine;

		public static BaseAppSettings Instance
		{
			get
			{
				// Double-checked creation: the outer null check avoids locking once an instance
				// exists, and the ?? inside the lock stops a second thread from creating another
				// one.
				if (_instance == null)
				{
					lock (_lockObject)
					{
						if (InitInstanceFunc == null)
							throw new NotImplementedException(InitErrorMessage);

						_instance = _instance ?? InitInstanceFunc();
					}
				}

				return _instance;
			}
			// Internal so BaseApp can install the deserialized settings. If null is assigned, the
			// next read creates a fresh instance through InitInstanceFunc.
			internal set
			{
				lock (_lockObject)
				{
					_instance = value;
				}
			}
		}

		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Localization.Interfaces;
using Common.Resources.Multilingual;
using Common.Services;
using Xamarin.Forms;
using Xamarin.Essentials;
using ResourceManager = System.Resources.ResourceManager;

namespace Common.Infrastructure.Localization
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class LocalizationManager : ILocalizationSettings, IResourceBinder
	{
		/// <summary>
		/// The language is stored under this key as the enum name, for example "Spanish".
		/// </summary>
		private const string PreferencesLanguageKey = "Localization.Language";

		private Language _currentLanguage;
		// ReSharper disable once ConditionIsAlwaysTrueOrFalse
		// ReSharper disable once RedundantNameQualifier
		private CultureUpdater Updater { get; } = new CultureUpdater();
		private bool _is24HoursTimeFormat;

		public LocalizationManager()
		{
			// read saved culture
			var preferencesLanguageString = Preferences.Get(PreferencesLanguageKey, Language.English.ToString());

			// A stored name that no longer parses falls back to English.
			if (!Enum.TryParse(preferencesLanguageString, out Language preferencesLanguage))
			{
				preferencesLanguage = Language.English;
			}

			CurrentLanguage = preferencesLanguage;
		}

		/// <inheritdoc />
		public Language CurrentLanguage
		{
			get => _currentLanguage;
			// Each assignment saves the language, reports it to analytics and rebuilds the
			// culture, even when the value has not changed.
			set
			{
				_currentLanguage = value;

				Preferences.Set(PreferencesLanguageKey, value.ToString());

				AnalyticsService.Instance.SetUserProperty("Language", value.ToString());
				UpdateCultureInfo();
			}
		}

		public bool Is24HoursTimeFormat
		{
			get => _is24HoursTimeFormat;
			set
			{
				_is24HoursTimeFormat = value;
				UpdateCultureInfo();
			}
		}

		public void UpdateCultureInfo()
		{
			// Each call builds a new CultureInfo, so the custom formats below never change a
			// shared culture instance.
			var culture = new CultureInfo(LanguageCodeAttributeHelper.GetCode(CurrentLanguage));

			ApplyFormatConfiguration(culture);

			Updater.Update(culture);
		}

		public Binding CreateBinding<TResource>(string name)
		{
			return Updater.CreateBinding<TResource>(name);
		}

		/// <summary>
		/// Replaces the default resource list, which holds only CommonLabels, and applies the
		/// current culture to the new types straight away.
		/// </summary>
		public void SetupResources(params Type[] resourceTypes)
		{
			Updater.SetupResources(resourceTypes);
			UpdateCultureInfo();
		}

		private void ApplyFormatConfiguration(CultureInfo cultureInfo)
		{
			// The order of these steps is free, since each one sets a different part of the
			// format.
			cultureInfo.DateTimeFormat.ApplyTimeFormat(Is24HoursTimeFormat);

			// Applies $ symbol to prices
			cultureInfo.NumberFormat.CurrencySymbol = "$ ";

			// Day of the week and month of the year. Must be formatted to correctly show up "dddd, MMMM d"
			// https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings
			cultureInfo.DateTimeFormat.LongDatePattern = "dddd, MMMM d";
		}

		private class CultureUpdater : IResourceBinder, INotifyPropertyChanged
		{
			private List<Type> ResourceTypes { get; } = new List<Type> { typeof(CommonLabels) };

			// BindableProperty does not support CultureInfo, so we lack of update binding code to target culture-sensitive behavior;
			// to solve this we hold culture in property called Culture so that we can bind it.
			public CultureInfo Culture { get; private set; }

			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Because of async void, any exception thrown after the first await cannot be caught
			/// by the caller.
			/// </summary>
			public async void Update(CultureInfo cultureInfo)
			{
			    // Awaiting an already completed task finishes synchronously, so the culture switch
			    // below happens before Update returns.
			    await Task.CompletedTask.ConfigureAwait(true);
				// use culture for a current thread - this will change all culture-sensitive code behavior;
				// we need it to apply language to backend-generated message line date/time, etc.
				CultureInfo.CurrentCulture = cultureInfo;
				CultureInfo.DefaultThreadCurrentCulture = cultureInfo;

				// change culture for resource types - it will change values in resource holders (*.Designer.cs file)
				ResourceTypes.ForEach(type => type.SetStaticProperty("Culture", cultureInfo));

				// notify binders about culture changes
				Culture = cultureInfo;
				// Every binding made by CreateBinding is refreshed through this event, which
				// translates its text again.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
			}

			public void SetupResources(params Type[] resourceTypes)
			{
				ResourceTypes.Clear();
				ResourceTypes.AddRange(resourceTypes);
			}

			public Binding CreateBinding<TResource>(string name)
			{
				Type valueType = typeof(TResource);

				// TResource must expose a public static ResourceManager property, as resx designer
				// classes do. If it does not, manager is null and Convert throws when it runs.
				ResourceManager manager = (ResourceManager)valueType
					.GetProperty(nameof(CommonLabels.ResourceManager), BindingFlags.Public | BindingFlags.Static)
					?.GetValue(null);

				var converter = new TranslateConverter(manager);

				// The resource name is passed as the converter parameter, and the binding source
				// is the Culture property.
				var binding = new Binding(nameof(Culture), BindingMode.OneWay, converter, name, source: this);

				return binding;
			}

			private class TranslateConverter : IValueConverter
			{
				public TranslateConverter(ResourceManager resourceManager)
				{
					ResourceManager = resourceManager;
				}

				public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
				{
					// While Culture is still null, the converter returns an empty string.
					if (parameter is string name && value is CultureInfo cultureInfo) {
					    return ResourceManager.GetString(name, cultureInfo);
					}

					return string.Empty;
				}
				public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
				private ResourceManager ResourceManager { get; }
			}
		}
	}
}

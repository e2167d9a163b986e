/*
 * Localization settings: register resource types, hold the current language and a 24-hour flag;
 * IResourceBinder, internal by default, creates a binding for a named resource of type TResource.
 */
using System;
using Common.Enums;
using Xamarin.Forms;

namespace Common.Infrastructure.Localization.Interfaces
{
	public interface ILocalizationSettings
	{
		void SetupResources(params Type[] resourceTypes);

		Language CurrentLanguage { get; set; }

		bool Is24HoursTimeFormat { get; set; }
	}

	interface IResourceBinder
	{
		Binding CreateBinding<TResource>(string name);
	}
}

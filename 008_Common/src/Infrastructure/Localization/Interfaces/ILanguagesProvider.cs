/*
 * Exposes the list of Language values the app offers.
 */
using System.Collections.Generic;
using Common.Enums;

namespace Common.Infrastructure.Localization.Interfaces
{
	public interface ILanguagesProvider
	{
		IList<Language> AvailableLanguages { get; }
	}
}

/*
 * Supplies the fixed list of languages the app offers, English and Spanish, through
 * ILanguagesProvider.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Infrastructure.Localization.Interfaces;

namespace Common.Infrastructure.Localization
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class LanguagesProvider : ILanguagesProvider
    {
        public IList<Language> AvailableLanguages { get; } = new List<Language>
        {
            Language.English,
            Language.Spanish,
        };
    }
}

/*
 * Lists the languages from the languages provider as selectable rows and, when one is picked,
 * applies it and rebuilds the navigation stack so existing pages are recreated. The constructor
 * builds one LanguageItemViewModel per available language, marks the current one as selected, and
 * gives each row a command bound to its own language. The handler then updates the selection flags
 * and stores the language in the localization settings and the RalbeTia service. After that it
 * saves page state, clears and restores the pages, and finally goes back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Common.Analytics;
using Common.Enums;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.Localization.Interfaces;
using Common.Infrastructure.PageRestore;
using Common.Services;
using Common.ViewModels;
using Core.Extensions;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.ChangeLanguage
{
    [AnalyticsPage(nameof(ChangeLanguage))]
    public class ChangeLanguageViewModel : BaseNavigationPageViewModel
    {
        protected ILanguagesProvider LanguagesProvider { get; } = IoC.Container.Resolve<ILanguagesProvider>();

        protected ILocalizationSettings LocalizationSettings { get; } = IoC.Container.Resolve<ILocalizationSettings>();

        public ChangeLanguageViewModel()
        {
            PageTitle = Labels.ChangeLanguage;
            IsCancelOnBackButton = true;

            // Each lambda captures its own language, so every row's command selects exactly that
            // row.
            AvailableLanguages = LanguagesProvider.AvailableLanguages
                .Select(
                    language =>
                        new LanguageItemViewModel
                        {
                            Language = language,
                            IsSelected = LocalizationSettings.CurrentLanguage == language,
                            Command = new ThreadSafeCommand(()=>SelectLanguageCommandHandler(language))
                        }).ToList();
        }

        public IList<LanguageItemViewModel> AvailableLanguages { get; }

        private async void SelectLanguageCommandHandler(Common.Enums.Language language)
        {
            AvailableLanguages.ForEach(item => item.IsSelected = item.Language == language);

            LocalizationSettings.CurrentLanguage = language;

            DependencyService.Get<IRalbeTiaService>().SetLanguage(LanguageCodeAttributeHelper.GetRalbeTiaLanguage(language));

            // State is saved for all but the last stack entry; with four pages on the stack, three
            // are saved and later restored.
            PageRestoreManager.SavePagesState(Nav.Instance.NavigationStack.Take(Nav.Instance.NavigationStack.Count - 1));
            await Nav.Instance.RemoveAll(true).ConfigureAwait(true);
            IList<Page> pages = PageRestoreManager.ExtractSavedPages();
            await Common.BaseApp.RestorePagesAsync(pages).ConfigureAwait(true);

            if (Device.RuntimePlatform == Device.iOS)
            {
                await Task.Delay(200).ConfigureAwait(true);
            }
            
            Back();
        }
    }
}

/*
 * Row model for one language: it holds the language, whether the row is selected and the command
 * the row invokes, and derives a display title from the language's native name.
 */
using System.Windows.Input;
using Common.Helpers;
using Common.ViewModels;

namespace NordaTia.ViewModels.ChangeLanguage
{
    public class LanguageItemViewModel : BaseViewModel
    {
        private Common.Enums.Language _language = Common.Enums.Language.Unknown;

        private bool _isSelected;

        private ICommand _command;

        public string Title { get; private set; } = LanguageCodeAttributeHelper.GetNativeName(Common.Enums.Language.Unknown);

        public Common.Enums.Language Language
        {
            get 
            {
                return _language;
            }
            set
            {
                // SetProperty reports a change only when the value differs, so Title is recomputed
                // only then; assigning Unknown to a fresh item keeps the default title built from
                // Unknown.
                if (SetProperty(ref _language, value))
                {
                    Title = LanguageCodeAttributeHelper.GetNativeName(Language);
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public ICommand Command
        {
            get { return _command; }
            set { SetProperty(ref _command, value); }
        }
    }
}

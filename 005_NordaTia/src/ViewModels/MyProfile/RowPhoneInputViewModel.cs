/*
 * Phone number row that combines a country choice with an inner TextInputViewModel holding the
 * typed number. The part of the country's phone template not yet typed is exposed as
 * UnfilledPartMask, and IsFilled reports when nothing remains. Both are computed from the inner
 * text, so Subscribe must be called to relay its Text changes, paired later with UnSubscribe.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Infrastructure;
using Common.Services;
using NordaTia.Models.Profile;
using NordaTia.Pages.ContactInformation;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowPhoneInputViewModel : BaseRowViewModel
    {
        #region -- Private helpers --

        private string _unfilledPartMask;
        
        private CountryModel _countryModel;

        private bool _isSelectCountryEnabled = true;

        #endregion

        #region -- Public properties --

        public CountryModel Country
        {
            get => _countryModel;
            set => SetProperty(ref _countryModel, value);
        }

        public TextInputViewModel PhoneInputViewModel { get; } = new TextInputViewModel();

        public string Phone
        {
            get => PhoneInputViewModel.Text;
            set => PhoneInputViewModel.Text = value;
        }

        public string PlaceHolderPrefix { get; set; }

        /// <summary>
        /// The remainder of the template past the typed length: with a 10-character template and 4
        /// typed characters, it is the template's last 6. It is empty when Phone is empty, when
        /// Phone is at least as long as the template, or when the template is null, since the
        /// lifted length comparison is then false.
        /// </summary>
        public string UnfilledPartMask =>
            !string.IsNullOrEmpty(Phone) &&
            Phone.Length < Country.PhoneTemplate?.Length
                ? Country.PhoneTemplate.Substring(Phone.Length)
                : string.Empty;

        /// <summary>
        /// Also true for an empty Phone, because the mask is empty then.
        /// </summary>
        public bool IsFilled => string.IsNullOrWhiteSpace(UnfilledPartMask);

        public bool IsSelectCountryEnabled
        {
            get => _isSelectCountryEnabled;
            set => SetProperty(ref _isSelectCountryEnabled, value);
        }

        public bool IsValid => PhoneInputViewModel.IsValid;

        #endregion

        #region -- Public methods --

        public RowPhoneInputViewModel()
        {
            PlaceHolderPrefix = Resources.Multilingual.Labels.Phone;
        }

        /// <summary>
        /// Opens country selection with the current country's name, and does nothing while
        /// selection is disabled.
        /// </summary>
        public ICommand ChangeCountryCommand => new ThreadSafeCommand(async () =>
        {
            if (IsSelectCountryEnabled)
            {
                await Nav.Instance.Push(() => new CountrySelectionPage(Country.Name)).ConfigureAwait(false);
            }
        });

        /// <summary>
        /// The Country setter does not call this, so it has to be invoked after Country changes to
        /// keep the placeholder in step.
        /// </summary>
        public void UpdatePlaceholder()
        {
            PhoneInputViewModel.Placeholder = $"{PlaceHolderPrefix}: {Country.PhoneTemplate}";
        }

        public void Subscribe()
        {
            PhoneInputViewModel.PropertyChanged += OnPhoneInputViewModelPropertyChanged;
        }

        public void UnSubscribe()
        {
            PhoneInputViewModel.PropertyChanged -= OnPhoneInputViewModelPropertyChanged;
        }

        /// <summary>
        /// Only the inner Text property matters; both computed properties are re-raised so bindings
        /// re-read them.
        /// </summary>
        private void OnPhoneInputViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                OnPropertyChanged(nameof(UnfilledPartMask));
                OnPropertyChanged(nameof(IsFilled));
            }
        }

        #endregion
    }
}

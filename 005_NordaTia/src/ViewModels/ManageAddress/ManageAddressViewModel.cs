/*
 * Edits the user's postal address with four text rows and two option rows. The state and country
 * rows show whatever ProfileService currently reports as selected. PopulateDataAsync loads the
 * saved address on the first load, unless the view model is restoring. On every run it also
 * refreshes the state and country labels and updates IsChanged. Subsribe must be called for text
 * edits to mark the form as changed, and Unsubscribe detaches the same handlers. SubmitCommand
 * validates the rows, saves a BaseAddressModel and goes back on success, while Back asks for
 * confirmation when there are unsaved changes.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Profile;
using NordaTia.Pages.MyProfile;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;

namespace NordaTia.ViewModels.ManageAddress
{
    [AnalyticsPage("Address")]
    public class ManageAddressViewModel : BaseNavigationPageViewModel
    {
        private ICommand _submitCommand;
        private bool _isPending;

        /// <summary>
        /// State and country are never stored here; they are read back from this service's current
        /// selection each time the form is populated or submitted.
        /// </summary>
        private ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

        /// <summary>
        /// Only Address1 and City get a validation handler in the constructor, so Address2 and
        /// ZipCode may be left empty; MaxLength caps each row's input.
        /// </summary>
        public RowTextInputModel Address1ItemViewModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Address1,
            Placeholder = Labels.Address1,
            MaxLength = 30
        };

        public RowTextInputModel Address2ItemViewModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Address2,
            Placeholder = Labels.Address2,
            MaxLength = 30
        };

        public RowTextInputModel CityItemViewModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.City,
            Placeholder = Labels.City,
            MaxLength = 40
        };

        public RowTextInputModel ZipCodeItemViewModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.ZipCode,
            Placeholder = Labels.ZipCode,
            MaxLength = 10
        };

        public RowOptionViewModel StateItemViewModel { get; } = new RowOptionViewModel
        {
            LabelText = Labels.State
        };

        public RowOptionViewModel CountryItemViewModel { get; } = new RowOptionViewModel
        {
            LabelText = Labels.Country
        };

        /// <summary>
        /// The chosen state is read from ProfileService by PopulateDataAsync, not returned by this
        /// command.
        /// </summary>
        public ICommand ChangeStateCommand { get; } = new ThreadSafeCommand(async () =>
        {
            await Nav.Instance.Push(() => new BaseSelectPage<StateViewModel>());
        });

        public ICommand ChangeCountryCommand { get; } = new ThreadSafeCommand(async () =>
        {
            await Nav.Instance.Push(() => new BaseSelectPage<CountryViewModel>());
        });

        /// <summary>
        /// When true, the next PopulateDataAsync skips the server load and keeps the IsChanged
        /// value it had before the refresh; that call then resets the flag to false.
        /// </summary>
        public bool IsRestoring { get; set; }

        /// <summary>
        /// Plain property without change notification; its effect reaches the UI only through the
        /// IsSubmitButtonEnabled notifications raised elsewhere.
        /// </summary>
        public bool IsChanged { get; set; }

        public bool IsPending
        {
            get => _isPending;
            set => SetProperty(ref _isPending, value);
        }

        /// <summary>
        /// For example, editing only ZipCode while Address1 is empty leaves the button disabled,
        /// and valid fields with no edits also keep it disabled.
        /// </summary>
        public bool IsSubmitButtonEnabled => IsChanged && Address1ItemViewModel.IsValid && CityItemViewModel.IsValid;

        public ManageAddressViewModel()
        {
            PageTitle = Labels.Address;
            IsCancelOnBackButton = true;

            Address1ItemViewModel.ValidationHandler = TextFieldValidator;
            CityItemViewModel.ValidationHandler = TextFieldValidator;

            StateItemViewModel.ChangeOptionCommand = ChangeStateCommand;
            CountryItemViewModel.ChangeOptionCommand = ChangeCountryCommand;
        }

        /// <summary>
        /// async void, so the caller continues before the dialog is answered. result defaults to
        /// true, so an unchanged form goes back at once, and answering No keeps the page open.
        /// </summary>
        public override async void Back()
        {
            var result = true;

            if (IsChanged)
            {
                // The alert is shown on the main thread, and the answer is written to result
                // through the closure before the outer await completes.
                await DeviceExtensions
                    .BeginInvokeOnMainThreadAsync(async () => result = await BaseApp.NavPage.DisplayAlert(Labels.UnsavedChangesTitle,
                        Labels.UnsavedChangesText, CommonLabels.Yes, CommonLabels.No).ConfigureAwait(false)).ConfigureAwait(false);
            }

            if (result)
            {
                base.Back();
            }
        }

        /// <summary>
        /// Handlers are added each time this runs, so it must be paired with Unsubscribe to avoid
        /// duplicate handlers. The state and country rows aren't hooked because their changes are
        /// detected in PopulateDataAsync.
        /// </summary>
        public void Subsribe()
        {
            Address1ItemViewModel.PropertyChanged += OnItemPropertyChanged;
            Address2ItemViewModel.PropertyChanged += OnItemPropertyChanged;
            CityItemViewModel.PropertyChanged += OnItemPropertyChanged;
            ZipCodeItemViewModel.PropertyChanged += OnItemPropertyChanged;
        }

        public void Unsubscribe()
        {
            Address1ItemViewModel.PropertyChanged -= OnItemPropertyChanged;
            Address2ItemViewModel.PropertyChanged -= OnItemPropertyChanged;
            CityItemViewModel.PropertyChanged -= OnItemPropertyChanged;
            ZipCodeItemViewModel.PropertyChanged -= OnItemPropertyChanged;
        }

        /// <summary>
        /// Created lazily on first read and then reused.
        /// </summary>
        public ICommand SubmitCommand => _submitCommand ?? (_submitCommand = new ThreadSafeCommand(async () =>
        {
            // Both required fields are validated here so that their errors show on submit. The
            // enabled state is then re-raised because validity may have changed.
            Address1ItemViewModel.Validate();
            CityItemViewModel.Validate();

            OnPropertyChanged(nameof(IsSubmitButtonEnabled));

            if (IsSubmitButtonEnabled)
            {
                // IsLoading is cleared only on failure; on success the page navigates away while
                // still loading.
                IsLoading = true;

                // StatePk and CountryPk are null when no state or country is selected.
                var model = new BaseAddressModel
                {
                    Address1 = Address1ItemViewModel.Text,
                    Address2 = Address2ItemViewModel.Text,
                    CityName = CityItemViewModel.Text,
                    ZipCode = ZipCodeItemViewModel.Text,
                    StatePk = ProfileService.GetSelectedSate()?.Id,
                    CountryPk = ProfileService.GetSelectedCoutry()?.Id,
                };

                var result = await ProfileService.SaveAddressAsync(model).ConfigureAwait(false);
                if (result.Success)
                {
                    AnalyticsService.TrackEvent(new SaveChangeEvent("Address"));
                    MyProfileViewModel.ToastMessage = Labels.AddressRequestSuccess;
                    base.Back();
                }
                else
                {
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                    IsLoading = false;
                }
            }
        }));

        protected override async Task PopulateDataAsync()
        {
            // Only the first load that is not restoring fetches from the server; later runs just
            // refresh the state and country labels.
            if (IsFirstLoad && !IsRestoring)
            {
                var result = await ProfileService.GetAddressAsync().ConfigureAwait(false);

                if (result.Success)
                {
                    // A successful response with no Address leaves the rows and IsPending
                    // untouched.
                    if (result.Data.Address != null)
                    {
                        Address1ItemViewModel.Text = result.Data.Address.Address1;
                        Address2ItemViewModel.Text = result.Data.Address.Address2;
                        CityItemViewModel.Text = result.Data.Address.CityName;
                        ZipCodeItemViewModel.Text = result.Data.Address.ZipCode;

                        IsPending = result.Data.HasPendingChanges;
                    }
                }
                else
                {
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                }

                // Filling the rows raised Text changes that set IsChanged if handlers were
                // attached, so the flag is cleared after loading.
                IsChanged = false;
            }

            // Update state and country data
            var isChanged = IsChanged;

            // Labels.Undefined is shown when nothing is selected.
            var state = ProfileService.GetSelectedSate()?.Name ?? Labels.Undefined;
            var country = ProfileService.GetSelectedCoutry()?.Name ?? Labels.Undefined;
            
            // The flag is set only if the new labels differ from those shown. For example, picking
            // a state while the row shows Undefined marks the form changed.
            IsChanged |= state != StateItemViewModel.Text || country != CountryItemViewModel.Text;

            StateItemViewModel.Text = state;
            CountryItemViewModel.Text = country;

            // On the first load the labels go from empty to their initial values, which is not a
            // user edit, so IsChanged is put back to the value saved before the refresh.
            if (IsFirstLoad || IsRestoring)
            {
                IsChanged = isChanged;
                IsRestoring = false;
            }

            OnPropertyChanged(nameof(IsSubmitButtonEnabled));
        }

        /// <summary>
        /// Only Text changes count as edits; other notifications from the rows, such as validity,
        /// are ignored.
        /// </summary>
        private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RowTextInputModel.Text))
            {
                IsChanged = true;
                OnPropertyChanged(nameof(IsSubmitButtonEnabled));
            }
        }

        /// <summary>
        /// Returns null when valid and an error text when the value is null or empty;
        /// whitespace-only text passes. It also re-raises IsSubmitButtonEnabled because validity
        /// may change.
        /// </summary>
        private string TextFieldValidator(string text)
        {
            OnPropertyChanged(nameof(IsSubmitButtonEnabled));

            if (!string.IsNullOrEmpty(text))
            {
                return null;
            }

            return CommonLabels.FieldRequiredError;
        }
    }
}

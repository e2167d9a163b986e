/*
 * Edits the user's phone number, with an optional repeat field, and saves it with ProfileService,
 * optionally switching the login method. ExpectedLoginMethod controls whether the repeat row is
 * shown and whether the save also sets a login method. IsUnique must be set before load for the
 * in-use error to appear. PopulateDataAsync loads contacts once, keeps the loaded number as the
 * baseline for IsChanged, and shares the chosen country through
 * ProfileService.SelectedCountryModel, which later loads reapply to both rows. IsSaveEnabled
 * combines change, validity and a lock that a rejected save sets and the next run of either
 * validation handler clears.
 */
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.Profile;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;

namespace NordaTia.ViewModels.SecuritySettings
{
    [AnalyticsPage("PhoneNumber")]
    public class PhoneViewModel : BaseNavigationPageViewModel
    {
        #region Props

        private bool _isSaveDisabledAfterFail;

        private LoginMethod _expectedLoginMethod;

        /// <summary>
        /// Setting Email hides the confirmation row; any other value, including Unknown, shows it.
        /// Validate, IsValid and IsChanged all skip the row while it is hidden.
        /// </summary>
        public LoginMethod ExpectedLoginMethod
        {
            get => _expectedLoginMethod;
            set
            {
                _expectedLoginMethod = value;

                PhoneConfirmationInputModel.IsVisible = value != LoginMethod.Email;
            }
        }

        /// <summary>
        /// Read on first load: when false and the contacts carry a phone number, the phone row
        /// opens with the in-use error.
        /// </summary>
        public bool IsUnique { get; set; }

        public RowPhoneInputViewModel PhoneInputModel { get; } = new RowPhoneInputViewModel
        {
            PhoneInputViewModel =
            {
                LabelText = Labels.Phone,
                MaxLength = 30
            }
        };

        public RowPhoneInputViewModel PhoneConfirmationInputModel { get; } = new RowPhoneInputViewModel
        {
            PhoneInputViewModel =
            {
                LabelText = Labels.ReEnterPhone,
                MaxLength = 30
            },

            PlaceHolderPrefix = Labels.ReEnterPhone,
            IsSelectCountryEnabled = false
        };

        /// <summary>
        /// Baseline number from the first load, or null when the server marked it invalid;
        /// IsChanged compares against it.
        /// </summary>
        private string _phone;

        public bool IsSaveEnabled => IsChanged && IsValid && !IsSaveDisabledAfterFail;

        private static ProfileService ProfileService => IoC.Container.Resolve<ProfileService>();

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the page counts as changed when the phone row holds
        /// a non-empty value that differs from the baseline, or when the visible confirmation row
        /// does. Example: with baseline 5551234 and 5551234 retyped in both rows, nothing counts as
        /// changed and Save stays off.
        /// </summary>
        private bool IsChanged => !string.IsNullOrEmpty(PhoneInputModel.Phone) && PhoneInputModel.Phone != _phone
            || PhoneConfirmationInputModel.IsVisible && !string.IsNullOrEmpty(PhoneConfirmationInputModel.Phone) &&
            PhoneConfirmationInputModel.Phone != _phone;

        /// <summary>
        /// With the confirmation hidden, only the phone row must be valid. Otherwise the
        /// confirmation must also be valid and hold exactly the same Phone text.
        /// </summary>
        private bool IsValid => PhoneInputModel.IsValid &&
            (!PhoneConfirmationInputModel.IsVisible ||
            PhoneConfirmationInputModel.IsValid && PhoneInputModel.Phone == PhoneConfirmationInputModel.Phone);

        private bool IsSaveDisabledAfterFail
        {
            get => _isSaveDisabledAfterFail;
            set
            {
                SetProperty(ref _isSaveDisabledAfterFail, value);
                OnPropertyChanged(nameof(IsSaveEnabled));
            }
        }

        #endregion


        #region ctor

        public PhoneViewModel()
        {
            PageTitle = Labels.Phone;

            IsCancelOnBackButton = true;

            // Editing the phone revalidates a non-empty confirmation so the match error follows
            // it. Both handlers also lift the failed-save lock and refresh IsSaveEnabled.
            PhoneInputModel.PhoneInputViewModel.ValidationHandler = text =>
            {
                if (!string.IsNullOrEmpty(PhoneConfirmationInputModel.Phone))
                {
                    PhoneConfirmationInputModel.PhoneInputViewModel.Validate();
                }

                IsSaveDisabledAfterFail = false;
                OnPropertyChanged(nameof(IsSaveEnabled));

                return ValidatePhone(text);
            };

            PhoneConfirmationInputModel.PhoneInputViewModel.ValidationHandler = text =>
            {
                IsSaveDisabledAfterFail = false;
                OnPropertyChanged(nameof(IsSaveEnabled));
                return ValidatePhoneConfirmation(PhoneInputModel.Phone, text);
            };
        }
        #endregion

        #region Methods

        public override async Task Save(object arg)
        {
            if (Validate())
            {
                IsLoading = true;

                // The first argument is true when a login method is expected (the page was opened
                // from the login-method page), so a login phone is saved for login use.
                var result = await ProfileService.SavePhoneAsync(ExpectedLoginMethod != LoginMethod.Unknown,
                    PhoneInputModel.Phone, PhoneInputModel.Country.ShortName).ConfigureAwait(false);
                // On success with an expected method, the method is stored and the page stack is
                // changed on the main thread before this page closes.
                if (result.Success)
                {
                    if (ExpectedLoginMethod != LoginMethod.Unknown)
                    {
                        ProfileService.SetLoginMethod(ExpectedLoginMethod);

                        // A true result.Data sets the static ToastMessage on
                        // SecuritySettingsViewModel to the verify-new-phone text.
                        if (result.Data)
                        {
                            SecuritySettingsViewModel.ToastMessage = Labels.VerifyNewPhone;
                        }

                        await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                        {
                            await Nav.Instance.RemovePenultimate(1).ConfigureAwait(false);
                        }).ConfigureAwait(false);
                    }

                    base.Back();
                }
                else if (result.Error.ServerErrorCode == 23)
                {
                    // Server error code 23 keeps the page open, shows the in-use message on the
                    // phone row and disables Save until either validation handler runs again.
                    PhoneInputModel.PhoneInputViewModel.ErrorText = Labels.PhoneNumberInUseError;
                    IsSaveDisabledAfterFail = true;
                }
                else
                {
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                }

                // Reset after every outcome of a validated save, including success after
                // navigation back was requested.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Prompts only when IsChanged is true; No keeps the page, and Yes discards and goes back.
        /// </summary>
        public override async void Back()
        {
            if (IsChanged)
            {
                var discardChanges = false;
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    var result = await BaseApp.NavPage.DisplayAlert(Labels.UnsavedChangesTitle,
                        Labels.UnsavedChangesText,
                        Common.Resources.Multilingual.CommonLabels.Yes, Common.Resources.Multilingual.CommonLabels.No)
                        .ConfigureAwait(false);

                    discardChanges = result;
                }).ConfigureAwait(false);

                if (!discardChanges)
                {
                    return;
                }
            }

            base.Back();
        }

        /// <summary>
        /// Runs the phone validator, and the confirmation validator only while that row is visible,
        /// so their error texts show, then returns IsValid.
        /// </summary>
        public bool Validate()
        {
            PhoneInputModel.PhoneInputViewModel.Validate();
            if (PhoneConfirmationInputModel.IsVisible)
            {
                PhoneConfirmationInputModel.PhoneInputViewModel.Validate();
            }

            return IsValid;
        }

        protected override async Task PopulateDataAsync()
        {
            if (IsFirstLoad)
            {
                // Contacts are fetched only on first load; later loads reuse the country stored on
                // the service.
                var result = await ProfileService.GetContactsAsync().ConfigureAwait(false);
                if (result.Success)
                {
                    // The country goes into the shared service property first so both rows, and
                    // later loads, use the same value.
                    ProfileService.SelectedCountryModel = result.Data.CountryInformation;
                    PhoneInputModel.Country = ProfileService.SelectedCountryModel;
                    PhoneConfirmationInputModel.Country = ProfileService.SelectedCountryModel;

                    _phone = result.Data.IsPhoneValid
                        ? result.Data.ContactInformation.PhoneNumber
                        : null;
                    PhoneInputModel.Phone = _phone;
                    PhoneConfirmationInputModel.Phone = _phone;

                    // Checks the raw number rather than _phone, so the in-use error shows even
                    // when the server marked the number invalid.
                    if (!IsUnique && !string.IsNullOrEmpty(result.Data.ContactInformation.PhoneNumber))
                    {
                        PhoneInputModel.PhoneInputViewModel.ErrorText = Labels.PhoneNumberInUseError;
                    }
                }
                else
                {
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                    // A failed contact fetch reports the error and leaves the page.
                    base.Back();
                }
            }
            else
            {
                // Later loads apply whatever country the service now holds to both rows and
                // refresh Save, since ValidatePhone depends on that country's template length.
                PhoneInputModel.Country = ProfileService.SelectedCountryModel;
                PhoneConfirmationInputModel.Country = ProfileService.SelectedCountryModel;
                OnPropertyChanged(nameof(IsSaveEnabled));
            }
        }

        private string ValidatePhone(string phone)
        {
            string error = null;
            // Trim('X') strips X characters from both ends before the checks. Example: with a
            // 10-character PhoneTemplate, 12345XXXXX trims to 12345, whose length 5 is below 10,
            // so it gets the invalid-phone message; null stays null and gets the required message.
            phone = phone?.Trim('X');
            if (string.IsNullOrEmpty(phone))
            {
                error = Common.Resources.Multilingual.CommonLabels.FieldRequiredError;
            }
            else if (phone.Length < PhoneInputModel.Country.PhoneTemplate.Length)
            {
                error = Labels.PhoneInvalid;
            }

            return error;
        }

        /// <summary>
        /// Compares exactly against the phone row's current Phone. Empty input gives the required
        /// message, and any difference gives the mismatch message.
        /// </summary>
        private string ValidatePhoneConfirmation(string phone, string confirmation)
        {
            string error = null;
            if (string.IsNullOrEmpty(confirmation))
            {
                error = Common.Resources.Multilingual.CommonLabels.FieldRequiredError;
            }
            else if (confirmation != phone)
            {
                error = Labels.PhonesDontMatch;
            }

            return error;
        }
        #endregion
    }
}

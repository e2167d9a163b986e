/*
 * Edits the user's phone number, email and coworker-visibility switches, then saves them and
 * routes the user on by the notification method the server returns. PopulateDataAsync fetches the
 * contact data once, and the Model setter copies it into the row view models. From then on,
 * IsChanged and IsValid compare the rows against that model. The validators for phone and email
 * depend on each other through the login and notification methods, so each field's validation
 * handler re-validates its partners. The selected phone country is shared through
 * ProfileService.SelectedCountryModel with the country selection page, which writes it back when
 * the user picks a country.
 */
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Services;
using Core.Extensions;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Enums;
using NordaTia.Models.Profile;
using NordaTia.Pages.PhoneVerification;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using CommonLabels = Common.Resources.Multilingual.CommonLabels;

namespace NordaTia.ViewModels.ContactInformation
{
    [AnalyticsPage(nameof(ContactInformation))]
    public class ContactInformationViewModel : BaseNavigationPageViewModel
    {
        private ContactInformationModel _model;
        private bool _isSaveDisabledAfterFail;
        private bool _shouldDisplayWarning;

        /// <summary>
        /// This resolves the service from the container on every access instead of caching it.
        /// </summary>
        public ProfileService ProfileService => Common.Infrastructure.IoC.Container.Resolve<ProfileService>();

        public RowPhoneInputViewModel PhoneInputModel { get; } = new RowPhoneInputViewModel
        {
            PhoneInputViewModel =
            {
                LabelText = Labels.Phone,
                MaxLength = 30
            }
        };

        public RowSwitchViewModel PhoneSwitchModel { get; } = new RowSwitchViewModel
        {
            Text = Labels.DisplayToCoWorkers
        };

        public RowTextInputModel EmailInputModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.Email,
            Placeholder = Labels.Email,
            MaxLength = 75
        };
        
        public RowTextInputModel EmailConfirmationInputModel { get; } = new RowTextInputModel
        {
            LabelText = Labels.ReEnterEmail,
            Placeholder = Labels.ReEnterEmail,
            MaxLength = 75
        };

        public RowSwitchViewModel EmailSwitchModel { get; } = new RowSwitchViewModel
        {
            Text = Labels.DisplayToCoWorkers
        };

        /// <summary>
        /// The setter needs a non-null value, because it reads the model's fields at once. Email
        /// fills both the email box and the confirmation box, so the two start equal and the form
        /// starts unchanged.
        /// </summary>
        public ContactInformationModel Model
        {
            get => _model;
            set
            {
                _model = value;
                PhoneInputModel.Phone = _model.PhoneNumber;
                PhoneSwitchModel.IsToggled = _model.IsPhoneShown;
                EmailInputModel.Text = _model.Email;
                EmailConfirmationInputModel.Text = _model.Email;
                EmailSwitchModel.IsToggled = _model.IsEmailShown;
                OnPropertyChanged(nameof(IsSaveEnabled));
                // Rewires the switches on every assignment. Switch toggles do not go through
                // validation, so this is how they refresh IsSaveEnabled.
                SubscribeChanging();
            }
        }

        public RowLinkViewModel ResendVerificationLinkModel { get; }

        /// <summary>
        /// Save stays disabled until something differs from the loaded model, every field
        /// validates, and no server rejection is still pending.
        /// </summary>
        public bool IsSaveEnabled => IsChanged && IsValid && !IsSaveDisabledAfterFail;
        
        public bool ShouldDisplayWarning
        {
            get => _shouldDisplayWarning;
            set => SetProperty(ref _shouldDisplayWarning, value);
        }

        private SideMenuService SideMenuService => Common.Infrastructure.IoC.Container.Resolve<SideMenuService>();
        private LoginMethod LoginMethod { get; set; }
        private Models.Enums.NotificationMethod NotificationMethod { get; set; }
        private bool IsNotificationEnabled { get; set; }

        /// <summary>
        /// An empty input and an empty or null stored number count as the same value. For example,
        /// input "" against a null model number gives false, even though the strings differ.
        /// </summary>
        private bool IsPhoneChanged => (!string.IsNullOrEmpty(PhoneInputModel.Phone) ||
                                        !string.IsNullOrEmpty(Model.PhoneNumber)) &&
                                       PhoneInputModel.Phone != Model.PhoneNumber;

        private bool IsEmailChanged => !EmailInputModel.Text.IsEqual(Model.Email) ||
                                       !EmailConfirmationInputModel.Text.IsEqual(Model.Email);

        /// <summary>
        /// This is false while Model is null, so nothing counts as changed before the data loads.
        /// That also lets Back leave without a prompt.
        /// </summary>
        private bool IsChanged => Model != null && (IsPhoneChanged ||
                                  PhoneSwitchModel.IsToggled != Model.IsPhoneShown ||
                                  IsEmailChanged ||
                                  EmailSwitchModel.IsToggled != Model.IsEmailShown);

        private bool IsValid =>
            PhoneInputModel.IsValid && EmailInputModel.IsValid && EmailConfirmationInputModel.IsValid;

        /// <summary>
        /// Set to true when the server rejects the email or phone. It is cleared only when the
        /// confirmation field is validated again, which email validation also triggers.
        /// </summary>
        private bool IsSaveDisabledAfterFail
        {
            get => _isSaveDisabledAfterFail;
            set
            {
                SetProperty(ref _isSaveDisabledAfterFail, value);
                OnPropertyChanged(nameof(IsSaveEnabled));
            }
        }

        public ContactInformationViewModel()
        {
            PageTitle = Labels.ContactInformation;
            IsCancelOnBackButton = true;
            
            // Typing in the phone field refreshes the save button before the phone is validated.
            PhoneInputModel.PhoneInputViewModel.ValidationHandler = text =>
            {
                OnPropertyChanged(nameof(IsSaveEnabled));
                return ValidatePhone(text);
            };
            PhoneInputModel.PhoneInputViewModel.FocusLostHandler = () => EmailInputModel.Validate();
            // Whether the phone is required depends on the email being blank, and the reverse is
            // also true. So validating the email also re-validates the confirmation and the phone.
            // Phone validation does not call back into email validation, so the calls do not loop.
            EmailInputModel.ValidationHandler = text =>
            {
                EmailConfirmationInputModel.Validate();
                PhoneInputModel.PhoneInputViewModel.Validate();
                return ValidateEmail(text);
            };
            EmailConfirmationInputModel.ValidationHandler = text =>
            {
                IsSaveDisabledAfterFail = false;
                return ValidateEmailConfirmation(EmailInputModel.Text, text);
            };

            // The resend link shows when the side menu reports that either the email or the phone
            // still needs verifying. It hides itself once the server answers that there is nothing
            // left to verify.
            ResendVerificationLinkModel = new RowLinkViewModel
            {
                Text = Labels.ResendVerification,
                IsVisible = SideMenuService.SideMenuInfoModel.VerifyEmailLinkShouldBeDisplayed || SideMenuService.SideMenuInfoModel.VerifyPhoneLinkShouldBeDisplayed,
                Command = new ThreadSafeCommand(async () =>
                {
                    IsLoading = true;
                    var result = await ProfileHelper.VerifyAccountAsync().ConfigureAwait(false);
                    if (ProfileHelper.IsNothingToVerifyError(result.Error))
                    {
                        ResendVerificationLinkModel.IsVisible = false;
                    }
                    IsLoading = false;
                })
            };
        }

        public override async Task Save(object arg)
        {
            // Validate runs every field's validator, so all errors appear even when the first
            // field already fails.
            if (!Validate())
            {
                return;
            }

            IsLoading = true;
            // Region is taken from the country currently shared through ProfileService, not from
            // the loaded model.
            var result = await ProfileService.SaveContactInformationAsync(new ContactInformationModel
                        {
                            PhoneNumber = PhoneInputModel.Phone,
                            IsPhoneShown = PhoneSwitchModel.IsToggled,
                            Email = EmailInputModel.Text,
                            IsEmailShown = EmailSwitchModel.IsToggled,
                            Region = ProfileService.SelectedCountryModel.ShortName
                        }).ConfigureAwait(false);
            IsLoading = false;
            
            if (result.Success)
            {
                AnalyticsService.TrackEvent(new SaveChangeEvent(nameof(ContactInformation)));
                
                switch (result.Data.PreferredMethod)
                {
                    case Models.Enums.NotificationMethod.Email:
                        MyProfileViewModel.ToastMessage = Labels.ChangesSavedWithEmail;
                        base.Back();
                        break;
                    // The text method pushes the phone verification page and then calls
                    // RemovePenultimate on the navigation stack, instead of going back like the
                    // other cases.
                    case Models.Enums.NotificationMethod.Text:
                        await Nav.Instance.Push(() => new PhoneVerificationPage(true)).ConfigureAwait(false);
                        await Nav.Instance.RemovePenultimate(1).ConfigureAwait(false);
                        break;
                    default:
                        MyProfileViewModel.ToastMessage = Labels.ChangesSaved;
                        base.Back();
                        break;
                }
            }
            else
            {
                // Server code 12 puts an error on the email field, and code 23 puts one on the
                // phone field. Both also block saving until the user edits again. Any other error
                // code is shown as a general error dialog.
                if (result.Error.ServerErrorCode == 12)
                {
                    EmailInputModel.ErrorText = Labels.EmailAlreadyInUse;
                    IsSaveDisabledAfterFail = true;
                }
                else if (result.Error.ServerErrorCode == 23)
                {
                    PhoneInputModel.PhoneInputViewModel.ErrorText = Labels.PhoneNumberInUseError;
                    IsSaveDisabledAfterFail = true;
                }
                else
                {
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// result starts as true, so an unchanged form leaves at once. The unsaved-changes alert
        /// runs on the main thread, and only a "Yes" answer lets base.Back run.
        /// </summary>
        public override async void Back()
        {
            var result = true;

            if (IsChanged)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    result = await BaseApp.NavPage.DisplayAlert(Labels.UnsavedChangesTitle,
                        Labels.UnsavedChangesText, CommonLabels.Yes, CommonLabels.No).ConfigureAwait(false);
                }).ConfigureAwait(false);
            }

            if (result)
            {
                base.Back();
            }
        }

        /// <summary>
        /// All three validators run unconditionally, before IsValid combines their results.
        /// </summary>
        public bool Validate()
        {
            PhoneInputModel.PhoneInputViewModel.Validate();
            EmailInputModel.Validate();
            EmailConfirmationInputModel.Validate();

            return IsValid;
        }

        protected override async Task PopulateDataAsync()
        {
            await base.PopulateDataAsync().ConfigureAwait(false);
            // A null Model means this is the first load. Later calls, such as returning from
            // country selection, keep the user's edits and only sync the country.
            if (Model == null)
            {
                var result = await ProfileService.GetContactsAsync().ConfigureAwait(false);
                if (result.Success)
                {
                    // Stores the server's country in both the phone row and the shared
                    // ProfileService slot, which the country page reads and writes.
                    PhoneInputModel.Country = ProfileService.SelectedCountryModel = result.Data.CountryInformation;
                    Model = result.Data.ContactInformation;
                    // LoginMethod and NotificationMethod drive the required-field rules in
                    // ValidatePhone, ValidateEmail and UpdateResendVerificationState.
                    LoginMethod = result.Data.LoginMethod;
                    NotificationMethod = result.Data.NotificationMethod;
                    IsNotificationEnabled = result.Data.IsNotificationEnabled;

                    // When the server marks the stored phone as invalid, the field is cleared and
                    // a warning is shown. If a number was stored, this makes the form count as
                    // changed.
                    if (!result.Data.IsPhoneValid)
                    {
                        ShouldDisplayWarning = true;
                        PhoneInputModel.Phone = string.Empty;
                    }
                }
                else
                {
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                }
            }
            else
            {
                // Takes the country that the country selection page may have saved, then writes
                // the row's country back so the shared slot is never left null.
                if (ProfileService.SelectedCountryModel != null)
                {
                    PhoneInputModel.Country = ProfileService.SelectedCountryModel;
                }

                ProfileService.SelectedCountryModel = PhoneInputModel.Country;

                OnPropertyChanged(nameof(IsSaveEnabled));
            }
        }

        private string ValidatePhone(string phone)
        {
            UpdateResendVerificationState();
            // A blank phone is required when the notification method is Text, when the login
            // method is Phone, or when the login method is EmailPhone and the email is blank. The
            // && binds tighter than the ||, so the email check only applies to EmailPhone.
            if (string.IsNullOrWhiteSpace(phone))
            {
                return NotificationMethod == Models.Enums.NotificationMethod.Text ||
                           LoginMethod == LoginMethod.Phone ||
                           LoginMethod == LoginMethod.EmailPhone && string.IsNullOrWhiteSpace(EmailInputModel.Text)
                    ? CommonLabels.FieldRequiredError
                    : null;
            }

            // On Android, 'X' characters are trimmed from both ends before the length is compared
            // with the country's PhoneTemplate. For example, a template of length 12 with 9
            // remaining characters is invalid. A null template makes the comparison false, so the
            // number passes.
            if (Device.RuntimePlatform == Device.Android)
            {
                phone = phone.Trim('X');
                
                if (!string.IsNullOrEmpty(phone))
                {
                    var length = phone.Length;
                    var phoneTemplateLength = PhoneInputModel.Country.PhoneTemplate?.Length;
                
                    if (length < phoneTemplateLength)
                    {
                        return Labels.PhoneInvalid;
                    }
                }
                
                return null;
            }

            return !PhoneInputModel.IsFilled ? Labels.PhoneInvalid : null;
        }

        private string ValidateEmail(string email)
        {
            UpdateResendVerificationState();
            string result = null;
            // This mirrors the phone rule: the email is required for the Email notification
            // method, for the Email login method, or for EmailPhone with a blank phone.
            if (string.IsNullOrEmpty(email))
            {
                result = NotificationMethod == Models.Enums.NotificationMethod.Email ||
                        LoginMethod == LoginMethod.Email ||
                        LoginMethod == LoginMethod.EmailPhone && string.IsNullOrWhiteSpace(PhoneInputModel.Phone)
                    ? CommonLabels.FieldRequiredError
                    : null;
            }
            else if (!ValidationHelper.IsEmail(email))
            {
                result = Labels.EmailInvalid;
            }
            return result;
        }

        private string ValidateEmailConfirmation(string email, string confirmation)
        {
            UpdateResendVerificationState();
            string result = null;
            if (!confirmation.IsEqual(email))
            {
                result = Labels.EmailsDontMatch;
            }
            return result;
        }

        /// <summary>
        /// Turns off resend when the user has edited the field for the current notification method.
        /// For any other notification method, IsEnabled is left as it was.
        /// </summary>
        private void UpdateResendVerificationState()
        {
            switch (NotificationMethod)
            {
                case Models.Enums.NotificationMethod.Email:
                    ResendVerificationLinkModel.IsEnabled = !IsEmailChanged;
                    break;
                case Models.Enums.NotificationMethod.Text:
                    ResendVerificationLinkModel.IsEnabled = !IsPhoneChanged;
                    break;
            }
        }

        private void SubscribeChanging()
        {
            var command = new ThreadSafeCommand(() => OnPropertyChanged(nameof(IsSaveEnabled)));
            PhoneSwitchModel.ChangedCommand = command;
            EmailSwitchModel.ChangedCommand = command;
        }
    }
}

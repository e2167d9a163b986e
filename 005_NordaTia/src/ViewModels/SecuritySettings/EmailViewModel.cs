/*
 * Edits the user's email through two text rows, an address and a repeat, and saves it with
 * ProfileService. Each row's ValidationHandler feeds the validators at the end of the class.
 * IsSaveEnabled combines their results with a lock that a rejected save sets and the next run of
 * the confirmation handler clears. Save posts the address, optionally switches the login method to
 * Email, then navigates back; Back asks before discarding typed text. IsNeedChangeLoginMethod must
 * be set before Save runs, because it decides both the service flag and the extra navigation step.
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
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Enums;
using NordaTia.Models.Profile;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;

namespace NordaTia.ViewModels.SecuritySettings
{
    [AnalyticsPage("EmailAddress")]
    public class EmailViewModel : BaseNavigationPageViewModel
    {
        #region Props

        /// <summary>
        /// Backing field for the lock that is set when the server rejects the address as already in
        /// use.
        /// </summary>
        private bool _isSaveDisabledAfterFail;

        public bool IsNeedChangeLoginMethod { get; set; }

        public RowTextInputModel EmailInputModel { get; } = new RowTextInputModel
        {
            Placeholder = Labels.Email,
            MaxLength = 75
        };

        public RowTextInputModel EmailConfirmationInputModel { get; } = new RowTextInputModel
        {
            Placeholder = Labels.ReEnterEmail,
            MaxLength = 75
        };

        /// <summary>
        /// Save is enabled only when some text is present, both rows are valid and no in-use lock
        /// is pending.
        /// </summary>
        public bool IsSaveEnabled => IsChanged && IsValid && !IsSaveDisabledAfterFail;

        private static ProfileService ProfileService => IoC.Container.Resolve<ProfileService>();

        /// <summary>
        /// True as soon as either row has any text; the text is not compared with a stored address.
        /// </summary>
        private bool IsChanged => !string.IsNullOrEmpty(EmailInputModel.Text)
            || !string.IsNullOrEmpty(EmailConfirmationInputModel.Text);

        private bool IsValid => EmailInputModel.IsValid && EmailConfirmationInputModel.IsValid;

        private bool IsSaveDisabledAfterFail
        {
            get => _isSaveDisabledAfterFail;
            // Raises IsSaveEnabled explicitly because that getter is computed and has no change
            // notification of its own.
            set
            {
                SetProperty(ref _isSaveDisabledAfterFail, value);
                OnPropertyChanged(nameof(IsSaveEnabled));
            }
        }

        #endregion


        #region ctor

        public EmailViewModel()
        {
            PageTitle = Labels.EmailAddress;

            IsCancelOnBackButton = true;

            // Editing the address revalidates a non-empty confirmation so a mismatch error appears
            // or clears at once; that nested call also lifts the save lock.
            EmailInputModel.ValidationHandler = text =>
            {
                if (!string.IsNullOrEmpty(EmailConfirmationInputModel.Text))
                {
                    EmailConfirmationInputModel.Validate();
                }

                return ValidateEmail(text);
            };

            EmailConfirmationInputModel.ValidationHandler = text =>
            {
                // Any validation of the confirmation lifts the lock set by a failed save, so the
                // user can retry.
                IsSaveDisabledAfterFail = false;
                return ValidateEmailConfirmation(EmailInputModel.Text, text);
            };
        }

        #endregion


        #region Methods

        public override async Task Save(object arg)
        {
            if (Validate())
            {
                IsLoading = true;

                // The flag and the address go to the service together; on success the same flag
                // decides the extra steps below.
                var result = await ProfileService.SaveEmailAsync(IsNeedChangeLoginMethod, EmailInputModel.Text)
                    .ConfigureAwait(false);
                if (result.Success)
                {
                    if (IsNeedChangeLoginMethod)
                    {
                        // The stored login method becomes Email before the page stack is changed
                        // on the main thread and this page closes.
                        ProfileService.SetLoginMethod(LoginMethod.Email);
                        await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                        {
                            await Nav.Instance.RemovePenultimate(1).ConfigureAwait(false);
                        }).ConfigureAwait(false);
                    }

                    base.Back();
                }
                else if (result.Error.ServerErrorCode == 12)
                {
                    // Server error code 12 keeps the user on the page: Save stays disabled and the
                    // address row shows the in-use message until the confirmation is validated
                    // again.
                    IsSaveDisabledAfterFail = true;
                    EmailInputModel.ErrorText = Labels.EmailAlreadyInUse;
                }
                else
                {
                    // Any other failure goes to the shared error display, and the entered values
                    // are kept.
                    await BaseApp.ShowError(result).ConfigureAwait(false);
                }

                // Reached after every outcome of a validated save, including the success path that
                // has already asked to navigate back.
                IsLoading = false;
            }
        }

        /// <summary>
        /// This is an async void override, so callers cannot await the prompt. With text present,
        /// Yes (true) discards and navigates back, and No returns and keeps the page.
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
        /// Runs both row validators so every error text is shown, not only the first, then reports
        /// the combined state.
        /// </summary>
        public bool Validate()
        {
            EmailInputModel.Validate();
            EmailConfirmationInputModel.Validate();

            return IsValid;
        }

        /// <summary>
        /// Empty input gives the required-field message; otherwise ValidationHelper.IsEmail
        /// decides. A null result means the input is valid.
        /// </summary>
        private static string ValidateEmail(string email)
        {
            string error = null;
            if (string.IsNullOrEmpty(email))
            {
                error = Common.Resources.Multilingual.CommonLabels.FieldRequiredError;
            }
            else if (!ValidationHelper.IsEmail(email))
            {
                error = Labels.EmailInvalid;
            }

            return error;
        }

        /// <summary>
        /// Uses the ordinal, case-sensitive string operator, so Ab against ab yields the mismatch
        /// message.
        /// </summary>
        private static string ValidateEmailConfirmation(string email, string confirmation)
        {
            string error = null;
            if (string.IsNullOrEmpty(confirmation))
            {
                error = Common.Resources.Multilingual.CommonLabels.FieldRequiredError;
            }
            else if (confirmation != email)
            {
                error = Labels.EmailsDontMatch;
            }

            return error;
        }
        #endregion
    }
}

/*
 * Drives a change-password form with three password inputs and four requirement indicators. The
 * constructor wires validator callbacks into the inputs. As the new password changes,
 * NewPasswordValidator updates the length, lower-case, upper-case and number indicators, and it
 * enables the confirm input only when all of them pass. The confirm field is checked as a prefix
 * while typing and for full equality afterwards. Every validator raises a change for
 * IsSubmitButtonEnabled, which combines these results, and SubmitCommand re-checks it before
 * sending the change through ProfileService and handling the server's answer.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common.Analytics;
using Common.Extensions;
using Common.Infrastructure;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms.Internals;

namespace NordaTia.ViewModels.ChangePassword
{
    [AnalyticsPage(nameof(ChangePassword))]
    public class ChangePasswordViewModel : BaseNavigationPageViewModel
    {
        /// <summary>
        /// Upper bound for each input's MaxLength and for the length requirement; the lower bound,
        /// 8, is in NewPasswordValidator.
        /// </summary>
        private const int PasswordLength = 20;

        private ICommand _submitCommand;
        
        /// <summary>
        /// Computed on each read with no backing field, so the validators raise its change
        /// notification whenever an input changes. The new password is not tested for emptiness
        /// directly, because an empty one fails the length requirement.
        /// </summary>
        public bool IsSubmitButtonEnabled => 
            !string.IsNullOrEmpty(CurrentPasswordViewModel.Text) &&
            LengthRequirementViewModel.Success &&
            LowerCaseRequirementViewModel.Success &&
            UpperCaseRequirementViewModel.Success &&
            NumberRequirementViewModel.Success &&
            !string.IsNullOrEmpty(ConfirmPasswordViewModel.Text) &&
            ConfirmPasswordViewModel.IsValid;

        private ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

        public RowPasswordInputModel CurrentPasswordViewModel { get; } = new RowPasswordInputModel
        {
            LabelText = Labels.CurrentPassword,
            Placeholder = Labels.CurrentPassword,
            MaxLength = PasswordLength
        };

        public RowPasswordInputModel NewPasswordViewModel { get; } = new RowPasswordInputModel
        {
            LabelText = Labels.NewPassword,
            Placeholder = Labels.NewPassword,
            MaxLength = PasswordLength
        };

        /// <summary>
        /// Starts disabled; NewPasswordValidator enables it once the new password meets every
        /// requirement.
        /// </summary>
        public RowPasswordInputModel ConfirmPasswordViewModel { get; } = new RowPasswordInputModel
        {
            LabelText = Labels.ConfirmPassword,
            Placeholder = Labels.ConfirmPassword,
            MaxLength = PasswordLength,
            IsEnabled = false
        };

        public ICommand SubmitCommand
        {
            get
            {
                return
                    _submitCommand ??
                    (_submitCommand = new ThreadSafeCommand(
                        async () =>
                        {
                            // Runs the full equality check before testing IsSubmitButtonEnabled,
                            // so a mismatched confirmation shows its error when Submit is pressed.
                            ConfirmPasswordPostValidator(ConfirmPasswordViewModel.Text);

                            if (IsSubmitButtonEnabled)
                            {
                                IsLoading = true;

                                var result = await ProfileService.ChangePasswordAsync(
                                        NewPasswordViewModel.Text,
                                        CurrentPasswordViewModel.Text)
                                    .ConfigureAwait(false);

                                if (result.Success)
                                {
                                    AnalyticsService.TrackEvent(new SaveChangeEvent(nameof(Labels.Password)));

                                    // The success message is placed on SecuritySettingsViewModel's
                                    // static ToastMessage before going back.
                                    SecuritySettings.SecuritySettingsViewModel.ToastMessage =
                                        Labels.PasswordUpdateSuccess;
                                    Back();
                                }
                                else
                                {
                                    // An incorrect current password clears that field and shows an
                                    // inline error; any other failure goes to the app's shared
                                    // error display. IsLoading is reset only on failure.
                                    if (result.Error.ServerErrorCode == (int)ServerErrorCode.CurrentPasswordIsIncorrect)
                                    {
                                        CurrentPasswordViewModel.Text = string.Empty;
                                        CurrentPasswordViewModel.ErrorText = Labels.InvalidPassword;
                                    }
                                    else
                                    {
                                        await Common.BaseApp.ShowError(result).ConfigureAwait(false);
                                    }

                                    IsLoading = false;
                                }
                            }
                        }));
            }
        }

        public ChangePasswordViewModel()
        {
            PageTitle = Labels.ChangePassword;
            IsCancelOnBackButton = true;

            CurrentPasswordViewModel.ValidationHandler = CurrentPasswordValidator;
            NewPasswordViewModel.ValidationHandler = NewPasswordValidator;
            NewPasswordViewModel.PostValidationHandler = NewPasswordPostValidator;
            ConfirmPasswordViewModel.ValidationHandler = ConfirmPasswordValidator;
            ConfirmPasswordViewModel.PostValidationHandler = ConfirmPasswordPostValidator;
        }

        public RequirementItemViewModel LengthRequirementViewModel { get; } = new RequirementItemViewModel
        {
            Text = Labels.LenghtRequirement
        };

        public RequirementItemViewModel LowerCaseRequirementViewModel { get; } = new RequirementItemViewModel
        {
            Text = Labels.LowerCaseRequirement
        };

        public RequirementItemViewModel UpperCaseRequirementViewModel { get; } = new RequirementItemViewModel
        {
            Text = Labels.UpperCaseRequirement
        };

        public RequirementItemViewModel NumberRequirementViewModel { get; } = new RequirementItemViewModel
        {
            Text = Labels.NumberRequirement
        };

        /// <summary>
        /// The current password gets no rule of its own; this only refreshes the submit state, and
        /// null means no error text.
        /// </summary>
        public string CurrentPasswordValidator(string text)
        {
            OnPropertyChanged(nameof(IsSubmitButtonEnabled));
            return null;
        }

        public string NewPasswordValidator(string text)
        {
            var hasUpperCase = false;
            var hasLowerCase = false;
            var hasNumber = false;

            // With a null text the lifted comparisons give false. Example: "Abc12345" has length 8
            // and passes, while a 21-character text fails.
            LengthRequirementViewModel.Success = text?.Length >= 8 && text?.Length <= PasswordLength;

            // char.IsNumber accepts any Unicode numeric character, not only ASCII digits; a null
            // text skips the loop and leaves all three flags false.
            text?.ForEach(
                c =>
                {
                    hasLowerCase |= char.IsLower(c);
                    hasUpperCase |= char.IsUpper(c);
                    hasNumber |= char.IsNumber(c);
                });

            LowerCaseRequirementViewModel.Success = hasLowerCase;
            UpperCaseRequirementViewModel.Success = hasUpperCase;
            NumberRequirementViewModel.Success = hasNumber;

            OnPropertyChanged(nameof(IsSubmitButtonEnabled));

            // Example: "abc12345" lacks an upper-case letter, so the confirm input stays disabled.
            ConfirmPasswordViewModel.IsEnabled =
                LengthRequirementViewModel.Success && hasLowerCase && hasUpperCase && hasNumber;

            return null;
        }

        public bool NewPasswordPostValidator(string text)
        {
            // Re-validates a non-empty confirmation so it is rechecked against the changed new
            // password.
            if (!string.IsNullOrWhiteSpace(ConfirmPasswordViewModel.Text))
            {
                ConfirmPasswordViewModel.Validate(true);
            }

            // Returns true only when text is non-empty and at least one requirement fails; "abc"
            // gives true, while an empty or fully valid text gives false.
            return
                !string.IsNullOrEmpty(text) &&
                (!LengthRequirementViewModel.Success || !LowerCaseRequirementViewModel.Success || !UpperCaseRequirementViewModel.Success ||
                 !NumberRequirementViewModel.Success);
        }

        public string ConfirmPasswordValidator(string text)
        {
            OnPropertyChanged(nameof(IsSubmitButtonEnabled));

            if (!string.IsNullOrEmpty(text))
            {
                // Prefix check while typing: with a new password "Abc12345", "Abc" passes, while
                // "Abx" or any text longer than eight characters returns the error.
                if (NewPasswordViewModel.Text.Length < text.Length ||
                    NewPasswordViewModel.Text.Substring(0, text.Length) != text)
                {
                    return Labels.ConfirmPasswordError;
                }
            }
            
            return null;
        }
        
        public bool ConfirmPasswordPostValidator(string text)
        {
            OnPropertyChanged(nameof(IsSubmitButtonEnabled));

            // Unlike the prefix check, this needs exact equality, so "Abc" against "Abc12345" now
            // sets the error; the method returns false in every case.
            ConfirmPasswordViewModel.ErrorText = NewPasswordViewModel.Text == text
                ? null
                : Labels.ConfirmPasswordError;
            
            return false;
        }
    }
}

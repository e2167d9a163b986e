/*
 * Lets the user pick one of three login methods (Email, Phone or both) and stores the choice with
 * ProfileService. PopulateDataAsync loads security settings into the fixed Methods list and marks
 * entries whose contact data is missing or not unique as needing a value. For those entries
 * SelectMethod opens the email or phone page; for the others it checks the entry and flags a
 * change. SetMethod keeps CurrentMethod and the three IsChecked flags in step, and Save persists
 * CurrentMethod and leaves the page. MethodItemViewModel holds one row's method, shown value and
 * flags.
 */
using System.Collections.Generic;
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
using NordaTia.Pages.SecuritySettings;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;

namespace NordaTia.ViewModels.SecuritySettings
{
    [AnalyticsPage("LoginMethod")]
    public class LoginMethodViewModel : BaseNavigationPageViewModel
    {
        #region Props

        private bool _isChanged;

        private ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

        /// <summary>
        /// Public field holding the pending choice. It is read from the service only on first load,
        /// so later loads keep an unsaved selection.
        /// </summary>
        public LoginMethod CurrentMethod;

        /// <summary>
        /// The setter notifies IsSaveButtonEnabled only when SetProperty reports that the value
        /// really changed.
        /// </summary>
        public bool IsChanged
        {
            get => _isChanged;
            set
            {
                if (SetProperty(ref _isChanged, value))
                {
                    OnPropertyChanged(nameof(IsSaveButtonEnabled));
                }
            }
        }

        public bool IsSaveButtonEnabled => IsChanged;

        /// <summary>
        /// Order matters: index 0 is Email, 1 is Phone and 2 is EmailPhone, and PopulateDataAsync
        /// and SetMethod address the rows by these indexes.
        /// </summary>
        public IList<MethodItemViewModel> Methods { get; } = new List<MethodItemViewModel>
        {
            new MethodItemViewModel
            {
                LoginMethod = LoginMethod.Email
            },
            new MethodItemViewModel
            {
                LoginMethod = LoginMethod.Phone
            },
            new MethodItemViewModel
            {
                LoginMethod = LoginMethod.EmailPhone
            },
        };

        public RowOptionViewModel ChangePasswordViewModel { get; } = new RowOptionViewModel
        {
            Text = Labels.ChangePassword
        };

        /// <summary>
        /// Copied from the security settings response and passed to PhonePage by SelectMethod.
        /// </summary>
        public bool IsUnique { get; set; }

        #endregion


        #region ctor

        public LoginMethodViewModel()
        {
            PageTitle = Labels.LoginMethod;

            IsCancelOnBackButton = true;
        }

        #endregion


        #region Methods

        /// <summary>
        /// This is an async void override. With no changes it goes straight back; otherwise it goes
        /// back only when the prompt answer is Yes.
        /// </summary>
        public override async void Back()
        {
            var result = true;
            if (IsChanged)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    var res = await BaseApp.NavPage.DisplayAlert(Labels.UnsavedChangesTitle,
                        Labels.UnsavedChangesText,
                        Common.Resources.Multilingual.CommonLabels.Yes, Common.Resources.Multilingual.CommonLabels.No)
                        .ConfigureAwait(false);

                    result = res;
                }).ConfigureAwait(false);
            }

            if (result)
            {
                base.Back();
            }
        }

        /// <summary>
        /// Stores CurrentMethod, asks to navigate back, then returns the base Save task.
        /// </summary>
        public override Task Save(object arg)
        {
            ProfileService.SetLoginMethod(CurrentMethod);
            base.Back();

            return base.Save(arg);
        }

        /// <summary>
        /// Rows that need a value open an editor instead of being checked: Email opens EmailPage
        /// with true, and Phone and EmailPhone both open PhonePage with the uniqueness flag and
        /// that method. A ready row that is not already checked becomes the choice and marks the
        /// page changed; tapping the checked row does nothing.
        /// </summary>
        public async void SelectMethod(MethodItemViewModel newMethodViewModel)
        {
            if (newMethodViewModel.IsNeedFillValue)
            {
                if (newMethodViewModel.LoginMethod == LoginMethod.Email)
                {
                    await Nav.Instance.Push(() => new EmailPage(true)).ConfigureAwait(false);
                }
                else
                {
                    await Nav.Instance.Push(() => new PhonePage(IsUnique, newMethodViewModel.LoginMethod))
                        .ConfigureAwait(false);
                }
            }
            else if (!newMethodViewModel.IsChecked)
            {
                SetMethod(newMethodViewModel.LoginMethod);

                IsChanged = true;
            }
        }

        protected override async Task PopulateDataAsync()
        {
            if (IsFirstLoad)
            {
                CurrentMethod = ProfileService.GetLoginMethod();
            }

            // Settings are fetched on every load, not only the first, so row values and flags are
            // refreshed each time.
            var response = await ProfileService.GetSecuritySettingsAsync().ConfigureAwait(false);
            if (response.Success)
            {
                IsUnique = response.Data.IsPhoneNumberUnique;

                Methods[0].Value = response.Data.Email;
                Methods[0].IsNeedFillValue = string.IsNullOrEmpty(response.Data.Email);

                // A phone number counts only when the server marks it valid; otherwise the row
                // shows no value.
                Methods[1].Value = response.Data.IsPhoneValid
                    ? response.Data.PhoneNumber
                    : null;
                Methods[1].IsNeedFillValue = string.IsNullOrEmpty(Methods[1].Value) || !IsUnique;

                // && binds tighter than ||, so this reads !IsUnique || (no email && no phone).
                // Example: with a unique phone, an email present and no phone, false || (false &&
                // true) gives false, so the combined row can be checked directly.
                Methods[2].IsNeedFillValue = !IsUnique || string.IsNullOrEmpty(response.Data.Email)
                    && string.IsNullOrEmpty(Methods[1].Value);
            }
            else
            {
                await BaseApp.ShowError(response).ConfigureAwait(false);
                // Only server-internal errors leave the page; other errors keep it open with
                // whatever the rows held before.
                if (response.Error.IsServerInternal)
                {
                    base.Back();
                }
            }

            // Runs on both success and failure, so after every load the checks match
            // CurrentMethod.
            SetMethod(CurrentMethod);
        }

        private void SetMethod(LoginMethod newMethod)
        {
            CurrentMethod = newMethod;

            Methods[0].IsChecked = newMethod == LoginMethod.Email;
            Methods[1].IsChecked = newMethod == LoginMethod.Phone;
            Methods[2].IsChecked = newMethod == LoginMethod.EmailPhone;
        }

        #endregion
    }


    /// <summary>
    /// Row model for one login method. Value, IsChecked and IsNeedFillValue raise change
    /// notification through SetProperty.
    /// </summary>
    public class MethodItemViewModel : Common.ViewModels.BaseViewModel
    {
        private bool _isChecked;

        private bool _isNeedFillValue;

        private string _value;

        public LoginMethod LoginMethod { get; set; }

        /// <summary>
        /// Comes from the GetName extension on the method; LoginMethod raises no notification, so
        /// this text does not refresh on its own.
        /// </summary>
        public string Text => LoginMethod.GetName();

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public bool IsNeedFillValue
        {
            get => _isNeedFillValue;
            set => SetProperty(ref _isNeedFillValue, value);
        }
    }
}

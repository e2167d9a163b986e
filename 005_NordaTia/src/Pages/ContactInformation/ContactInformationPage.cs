/*
 * Lets the user edit a phone number, an email with its confirmation, and two visibility switches,
 * then save them through the view model's SaveCommand. Each row view gets its own sub-model of
 * ContactInformationViewModel, which holds all the state. The page only arranges the rows, wires
 * the keyboard return chain, and binds the save button and the warning banner. SaveState and
 * RestoreState carry both the saved model and the unsaved field values across a page restore.
 * PopulateData runs each time the page appears.
 */
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.CustomControls;
using NordaTia.ViewModels.ContactInformation;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;
using static Common.Resources.Multilingual.CommonLabels;
using static NordaTia.Resources.AppResources.Colors.AppColors;
using static NordaTia.Resources.AppResources.Constants;
using static NordaTia.Resources.AppResources.Styles.Buttons;
using static NordaTia.Resources.AppResources.SafeAreaResources;
using static NordaTia.Resources.Multilingual.Labels;
using static NordaTia.Resources.AppResources.Colors.Background;

namespace NordaTia.Pages.ContactInformation
{
    public class ContactInformationPage : BaseNavigationPage<ContactInformationViewModel>, IRestorablePage<ContactInformationPage.PageState>
    {
        private RowPhoneInputView _phoneItem;
        private RowSwitchView _phoneSwitchItem;
        private RowTextInput _emailTextItem;
        private RowTextInput _emailConfirmationTextItem;
        private RowSwitchView _emailSwitchItem;
        private RowLinkView _resendVerificationLink;
        private ExtendedButton _saveButton;
        private ContentView _warningContentView;

        #region IRestorablePage Implementation

        /// <summary>
        /// Captures the stored model together with the user's unsaved edits, so a restored page
        /// shows what was being typed, not only the saved data.
        /// </summary>
        public PageState SaveState() => new PageState
        {
            SavedModel = ViewModel.Model,
            Phone = ViewModel.PhoneInputModel.Phone,
            Country = ViewModel.PhoneInputModel.Country,
            IsPhoneVisible = ViewModel.PhoneSwitchModel.IsToggled,
            Email = ViewModel.EmailInputModel.Text,
            EmailConfirmation = ViewModel.EmailConfirmationInputModel.Text,
            IsEmailVisible = ViewModel.EmailSwitchModel.IsToggled
        };
        public void RestoreState(PageState state)
        {
            ViewModel.Model = state.SavedModel;
            ViewModel.PhoneInputModel.Phone = state.Phone;
            ViewModel.PhoneInputModel.Country = state.Country;
            ViewModel.PhoneSwitchModel.IsToggled = state.IsPhoneVisible;
            ViewModel.EmailInputModel.Text = state.Email;
            ViewModel.EmailConfirmationInputModel.Text = state.EmailConfirmation;
            ViewModel.EmailSwitchModel.IsToggled = state.IsEmailVisible;
            // Validate runs after every field has been written, so its result covers the whole
            // restored set of values rather than a partial one.
            ViewModel.Validate();
        }

        #endregion

        #region Lifecycle

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first one.
            ViewModel.PopulateData();
        }
        #endregion

        #region BaseView

        protected override void Initialize()
        {
            // Each row reads its sub-model from ViewModel, so ViewModel must already exist here.
            // AutomationIds are prefixed with the page type name so UI automation can tell the
            // rows apart.
            _phoneItem = new RowPhoneInputView
            {
                ViewModel = ViewModel.PhoneInputModel,
                AutomationId = $"{GetType().Name}__phoneItem"
            };

            _phoneSwitchItem = new RowSwitchView
            {
                ViewModel = ViewModel.PhoneSwitchModel,
                AutomationId = $"{GetType().Name}__phoneSwitchItem"
            };

            _emailTextItem = new RowTextInput
            {
                ViewModel = ViewModel.EmailInputModel,
                InputEntry =
                {
                    Keyboard = Keyboard.Email,
                    ReturnType = ReturnType.Next
                },
                AutomationId = $"{GetType().Name}__emailTextItem"
            };

            // Paste is disabled on the confirmation entry, so the address has to be typed again
            // rather than copied from the first field.
            _emailConfirmationTextItem = new RowTextInput
            {
                ViewModel = ViewModel.EmailConfirmationInputModel,
                InputEntry =
                {
                    Keyboard = Keyboard.Email,
                    IsPasteActionDisabled = true
                },
                AutomationId = $"{GetType().Name}__emailConfirmationTextItem"
            };

            _emailSwitchItem = new RowSwitchView
            {
                ViewModel = ViewModel.EmailSwitchModel,
                AutomationId = $"{GetType().Name}__emailSwitchItem"
            };

            _resendVerificationLink = new RowLinkView
            {
                ViewModel = ViewModel.ResendVerificationLinkModel,
                AutomationId = $"{GetType().Name}__resendVerificationLink"
            };

            // Must come after all three entries are created, because the commands capture their
            // Focus and Unfocus methods.
            ConfigReturnSequence();

            // The rows are added to Subviews before base.Initialize is called. The save button and
            // banner created below are never added to Subviews.
            Subviews.Add(_phoneItem);
            Subviews.Add(_phoneSwitchItem);
            Subviews.Add(_emailTextItem);
            Subviews.Add(_emailConfirmationTextItem);
            Subviews.Add(_emailSwitchItem);
            Subviews.Add(_resendVerificationLink);

            base.Initialize();

            _saveButton = new ExtendedButton
            {
                Text = Save,
                ContentInsets = ButtonMainContentInsets,
                VerticalOptions = LayoutOptions.End,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                AutomationId = $"{GetType().Name}__saveButton"
            };

            // A 34-unit banner asking for a phone number. It starts hidden, and the
            // ShouldDisplayWarning binding decides its visibility later.
            _warningContentView = new ContentView
            {
                HeightRequest = 34,
                BackgroundColor = AdditionalGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new ExtendedLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = ProvidePhoneNumber
                },
                IsVisible = false
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = LightGray,
                Children =
                {
                    new StackLayout
                    {
                        // Filling and expanding takes all spare height, which keeps the save
                        // button at the bottom of the outer stack.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        Children =
                        {
                            _warningContentView,
                            new SeparatorView(SeparatorView.Orientation.Horizontal),
                            _phoneItem,
                            _phoneSwitchItem,
                            new SeparatorView(SeparatorView.Orientation.Horizontal) {Margin = new Thickness {Top = 30.OnDevice(45)}},
                            _emailTextItem,
                            _emailConfirmationTextItem,
                            _emailSwitchItem,
                            new SeparatorView(SeparatorView.Orientation.Horizontal) {Margin = new Thickness {Top = 30.OnDevice(45)}},
                            _resendVerificationLink
                        }
                    },
                    _saveButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _saveButton.SetStyle(ButtonMain);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // Focusing the phone entry hides the warning banner through OnPhoneItemFocused.
            _phoneItem.PhoneInput.InputEntry.Focused += OnPhoneItemFocused;

            _warningContentView.SetBinding(IsVisibleProperty, nameof(ViewModel.ShouldDisplayWarning));
            _saveButton.SetBinding(Xamarin.Forms.Button.CommandProperty, nameof(ViewModel.SaveCommand));
            // IsEnabled and Opacity both follow IsSaveEnabled, so a disabled button is also
            // dimmed. Its text stays white through the custom disabled colour set in Initialize.
            _saveButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSaveEnabled));
            _saveButton.SetBinding(OpacityProperty, nameof(ViewModel.IsSaveEnabled), converter: new DisableOpacityConverter());
        }

        protected override void RemoveBindings()
        {
            // Undoes everything AddBindings added, including the Focused handler, so repeated add
            // and remove cycles do not stack subscriptions. The base call comes last, mirroring
            // AddBindings.
            _saveButton.RemoveBinding(Xamarin.Forms.Button.CommandProperty);
            _saveButton.RemoveBinding(IsEnabledProperty);
            _saveButton.RemoveBinding(OpacityProperty);
            _warningContentView.RemoveBinding(IsVisibleProperty);

            _phoneItem.PhoneInput.InputEntry.Focused -= OnPhoneItemFocused;

            base.RemoveBindings();
        }

        #endregion

        #region Helpers

        private void ConfigReturnSequence()
        {
            // Return moves focus from phone to email, then from email to confirmation. On the
            // confirmation entry it only drops focus, which ends the chain.
            _phoneItem.PhoneInput.InputEntry.ReturnCommand = new ThreadSafeCommand(_emailTextItem.Focus, 300);
            _emailTextItem.InputEntry.ReturnCommand = new ThreadSafeCommand(_emailConfirmationTextItem.Focus, 300);
            _emailConfirmationTextItem.InputEntry.ReturnCommand = new ThreadSafeCommand(_emailConfirmationTextItem.Unfocus, 300);
        }

        #endregion

        #region Events

        private void OnPhoneItemFocused(object sender, FocusEventArgs e)
        {
            // Only clears the flag; nothing in this page sets it back to true.
            ViewModel.ShouldDisplayWarning = false;
        }

        #endregion

        #region Ctor

        public ContactInformationPage()
            : base(true, false, false, true)
        {
        }
        #endregion

        #region Inner classes

        /// <summary>
        /// Snapshot of the page's editable values, written by SaveState and read by RestoreState.
        /// </summary>
        public class PageState
        {
            public Models.Profile.ContactInformationModel SavedModel { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public string EmailConfirmation { get; set; }
            public bool IsPhoneVisible { get; set; }
            public bool IsEmailVisible { get; set; }
            public Models.Profile.CountryModel Country { get; set; }
        }

        #endregion
    }
}

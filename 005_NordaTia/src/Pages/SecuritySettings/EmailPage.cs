/*
 * A settings page that collects an email address twice, once in an entry row and once in a
 * confirmation row, and leaves saving to its view model through a Done button. Initialize builds
 * the two RowTextInput rows and links them so Return in the first row moves focus to the second.
 * BuildLayout places both rows above the button. The button's command, enabled state and opacity
 * all follow the view model's SaveCommand and IsSaveEnabled. SaveState and RestoreState carry both
 * typed texts and the login-method flag across a page restore, and restoring revalidates the view
 * model.
 */
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources.Multilingual;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.SecuritySettings;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;

namespace NordaTia.Pages.SecuritySettings
{
    public class EmailPage : BaseNavigationPage<EmailViewModel>, IRestorablePage<EmailPage.PageState>
    {
        private RowTextInput _emailTextItem;
        private RowTextInput _emailConfirmationTextItem;
        private ExtendedButton _doneButton;

        /// <summary>
        /// For restore (Activator needs a constructor without parameters); RestoreState supplies
        /// the data.
        /// </summary>
        public EmailPage() : this(false)
        {
        }

        /// <summary>
        /// The flag is stored on the view model, not in a page field, which is where SaveState
        /// later reads it back from.
        /// </summary>
        public EmailPage(bool isNeedChangeLoginMethod = false) : base(true, false, false, true, false)
        {
            ViewModel.IsNeedChangeLoginMethod = isNeedChangeLoginMethod;
        }

        public PageState SaveState() =>
            new PageState
            {
                Email = ViewModel.EmailInputModel.Text,
                EmailConfirmation = ViewModel.EmailConfirmationInputModel.Text,
                IsNeedChangeLoginMethod = ViewModel.IsNeedChangeLoginMethod
            };

        public void RestoreState(PageState state)
        {
            ViewModel.EmailInputModel.Text = state.Email;
            ViewModel.EmailConfirmationInputModel.Text = state.EmailConfirmation;
            ViewModel.IsNeedChangeLoginMethod = state.IsNeedChangeLoginMethod;
            // RestoreState only assigns Text values and the flag, so Validate is called to make
            // the view model's validation reflect the restored texts.
            ViewModel.Validate();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // PopulateData runs on every appearance, not just the first one, and always after the
            // base handler.
            ViewModel.PopulateData();
        }

        protected override void Initialize()
        {
            _emailTextItem = new RowTextInput
            {
                ViewModel = ViewModel.EmailInputModel,
                InputEntry = {Keyboard = Keyboard.Email, ReturnType = ReturnType.Next}
            };
            // Paste is disabled on the confirmation entry, so the address has to be typed a second
            // time rather than copied from the first row.
            _emailConfirmationTextItem = new RowTextInput
            {
                ViewModel = ViewModel.EmailConfirmationInputModel,
                InputEntry = {Keyboard = Keyboard.Email, IsPasteActionDisabled = true}
            };

            // Both rows must already exist at this point, because each return command is built
            // from a method of the confirmation row.
            ConfigReturnSequence();

            // Both rows go into Subviews before base.Initialize runs. The Done button is created
            // afterwards and is not added there, so this page styles and binds it itself.
            Subviews.Add(_emailTextItem);
            Subviews.Add(_emailConfirmationTextItem);
            base.Initialize();

            _doneButton = new ExtendedButton
            {
                VerticalOptions = LayoutOptions.End,
                Text = CommonLabels.Done,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Children =
                {
                    new StackLayout
                    {
                        // This inner stack fills the remaining height, which keeps the End-aligned
                        // Done button at the bottom of the page.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        Children =
                        {
                            _emailTextItem,
                            _emailConfirmationTextItem
                        }
                    },
                    _doneButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _doneButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _doneButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            _doneButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSaveEnabled));
            // The converter turns IsSaveEnabled into an opacity value, so a disabled button is
            // also dimmed, alongside its white disabled text.
            _doneButton.SetBinding(OpacityProperty, nameof(ViewModel.IsSaveEnabled), converter: new DisableOpacityConverter());
        }

        protected override void RemoveBindings()
        {
            // These are the same three bindings that AddBindings set, and they are cleared before
            // the base teardown.
            _doneButton.RemoveBinding(Button.CommandProperty);
            _doneButton.RemoveBinding(IsEnabledProperty);
            _doneButton.RemoveBinding(OpacityProperty);
            base.RemoveBindings();
        }

        private void ConfigReturnSequence()
        {
            _emailTextItem.InputEntry.ReturnCommand = new ThreadSafeCommand(_emailConfirmationTextItem.Focus);
            // Return in the confirmation row only drops focus. It does not run SaveCommand; only
            // the Done button does.
            _emailConfirmationTextItem.InputEntry.ReturnCommand = new ThreadSafeCommand(_emailConfirmationTextItem.Unfocus);
        }

        /// <summary>
        /// A plain holder for the values SaveState captures and RestoreState writes back into the
        /// view model.
        /// </summary>
        public class PageState
        {
            public string Email { get; set; }

            public string EmailConfirmation { get; set; }

            public bool IsNeedChangeLoginMethod { get; set; }
        }
    }
}

/*
 * Builds a page with a phone entry row and a confirmation row above a Done button that is bound to
 * the view model's SaveCommand and IsSaveEnabled. Initialize creates the controls and BuildLayout
 * places them. ApplyStyles styles the button, AddBindings and RemoveBindings attach and detach its
 * bindings, and OnAppearing loads data each time the page shows. A bindable flag mirrors
 * PhoneConfirmationInputModel.IsVisible, and each change to it rewires what the keyboard Return
 * key does in the two entries. SaveState and RestoreState carry both phone texts and the expected
 * login method through PageState.
 */
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources.Multilingual;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.Models.Enums;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.SecuritySettings;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;

namespace NordaTia.Pages.SecuritySettings
{
    public class PhonePage : BaseNavigationPage<PhoneViewModel>, IRestorablePage<PhonePage.PageState>
    {
        private RowPhoneInputView _phoneTextItem;
        private RowPhoneInputView _phoneConfirmationTextItem;
        private ExtendedButton _doneButton;
        /// <summary>
        /// Mirrors PhoneConfirmationInputModel.IsVisible through the binding made in AddBindings,
        /// and ConfigReturnSequence reads it to choose the Return key behaviour.
        /// </summary>
        private bool IsConfirmationVisible { get => (bool)GetValue(IsConfirmationVisibleProperty); set => SetValue(IsConfirmationVisibleProperty, value); }

        /// <summary>
        /// The default is false, so until the binding delivers a value the Return setup treats the
        /// confirmation row as hidden.
        /// </summary>
        private static readonly BindableProperty IsConfirmationVisibleProperty = BindingHelper.Create<RowPhoneInputView, bool>(nameof(IsConfirmationVisible), false);

        /// <summary>
        /// For restore (Activator needs a constructor without parameters); RestoreState supplies
        /// the expected login method.
        /// </summary>
        public PhonePage() : this(true)
        {
        }

        /// <summary>
        /// Both arguments go straight to the view model. Restore goes through the parameterless
        /// constructor, which passes true here and leaves ExpectedLoginMethod as Unknown.
        /// RestoreState then overwrites only ExpectedLoginMethod, so a restored page always has
        /// IsUnique set to true.
        /// </summary>
        public PhonePage(bool isUnique = true, LoginMethod expectedLoginMethod = LoginMethod.Unknown) : base(true, false, false, true, false)
        {
            ViewModel.IsUnique = isUnique;
            ViewModel.ExpectedLoginMethod = expectedLoginMethod;
        }

        /// <summary>
        /// IsUnique is not part of the saved state; the constructor comment explains what it
        /// becomes after a restore.
        /// </summary>
        public PageState SaveState()
            => new PageState
            {
                Phone = ViewModel.PhoneInputModel.Phone,
                PhoneConfirmation = ViewModel.PhoneConfirmationInputModel.Phone,
                ExpectedLoginMethod = ViewModel.ExpectedLoginMethod
            };

        public void RestoreState(PageState state)
        { 
            ViewModel.PhoneInputModel.Phone = state.Phone;
            ViewModel.PhoneConfirmationInputModel.Phone = state.PhoneConfirmation;
            ViewModel.ExpectedLoginMethod = state.ExpectedLoginMethod;
            // Validate runs only after all three fields are written, so it sees the restored phone
            // and confirmation as a pair rather than a half-restored state.
            ViewModel.Validate();
        }

        #region Overrides

        protected override void Initialize()
        {
            _phoneTextItem = new RowPhoneInputView { ViewModel = ViewModel.PhoneInputModel };
            // Next on the first entry matches the Return command from ConfigReturnSequence, which
            // can move focus on to the confirmation entry.
            _phoneTextItem.PhoneInput.InputEntry.ReturnType = ReturnType.Next;
            _phoneTextItem.PhoneInput.InputEntry.EllispsizePlaceholder = true;
            // The confirmation row starts hidden and has paste disabled, so its number has to be
            // typed rather than pasted.
            _phoneConfirmationTextItem = new RowPhoneInputView { ViewModel = ViewModel.PhoneConfirmationInputModel, PhoneInput = { InputEntry = { IsPasteActionDisabled = true, EllispsizePlaceholder = true} }, IsVisible = false };
            
            // Wires the Return keys from whatever value IsConfirmationVisible holds at this point,
            // which is false unless the binding has already set it. OnPropertyChanged repeats this
            // whenever the flag changes.
            ConfigReturnSequence();

            Subviews.Add(_phoneTextItem);
            Subviews.Add(_phoneConfirmationTextItem);

            base.Initialize();
            
            // The Done button is created after base.Initialize and is never added to Subviews;
            // BuildLayout places it directly.
            _doneButton = new ExtendedButton { VerticalOptions = LayoutOptions.End };
            _doneButton.Text = CommonLabels.Done;
            _doneButton.ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets;
            _doneButton.DisableTextColor = Color.White;
            _doneButton.UseCustomDisableTextColor = true;
        }
        
        protected override void BuildLayout()
        {
            base.BuildLayout();

            var stackLayout = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Children =
                {
                    new StackLayout
                    {
                        // FillAndExpand takes the spare height, which pushes the End-aligned Done
                        // button that follows it to the bottom of the page.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        Children =
                        {
                            _phoneTextItem,
                            _phoneConfirmationTextItem
                        }
                    },
                    _doneButton
                }
            };

            Content = stackLayout;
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
            _doneButton.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsSaveEnabled));
            // Opacity follows the same IsSaveEnabled flag as IsEnabled, with
            // DisableOpacityConverter turning the bool into an opacity.
            _doneButton.SetBinding(VisualElement.OpacityProperty, nameof(ViewModel.IsSaveEnabled), converter: new DisableOpacityConverter());
            // Binds the page's own flag to the nested path PhoneConfirmationInputModel.IsVisible,
            // so visibility changes reach OnPropertyChanged and from there ConfigReturnSequence.
            this.SetBinding(IsConfirmationVisibleProperty, $"{nameof(ViewModel.PhoneConfirmationInputModel)}.{nameof(ViewModel.PhoneConfirmationInputModel.IsVisible)}");
        }

        protected override void RemoveBindings()
        {
            // Bindings are removed in the reverse order of AddBindings, and base runs last,
            // mirroring AddBindings, which calls base first.
            RemoveBinding(IsConfirmationVisibleProperty);

            _doneButton.RemoveBinding(Button.CommandProperty);
            _doneButton.RemoveBinding(VisualElement.IsEnabledProperty);
            _doneButton.RemoveBinding(VisualElement.OpacityProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // PopulateData runs on every appearance, not only the first.
            ViewModel.PopulateData();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A bindable property change arrives here under its PropertyName, which is the only
            // route by which the bound flag triggers a rewiring.
            if (propertyName == IsConfirmationVisibleProperty.PropertyName)
            {
                ConfigReturnSequence();
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// When the confirmation row is visible, Return in the first entry focuses the confirmation
        /// entry and Return there unfocuses it. When the row is hidden, Return in the first entry
        /// unfocuses that entry, and the confirmation entry's command is left as it was. Each call
        /// builds fresh ThreadSafeCommand objects with 300 as the second argument.
        /// </summary>
        private void ConfigReturnSequence()
        {
            if (IsConfirmationVisible)
            {
                _phoneTextItem.PhoneInput.InputEntry.ReturnCommand = new ThreadSafeCommand(_phoneConfirmationTextItem.PhoneInput.Focus, 300);
                _phoneConfirmationTextItem.PhoneInput.InputEntry.ReturnCommand = new ThreadSafeCommand(_phoneConfirmationTextItem.PhoneInput.Unfocus, 300);
            }
            else
            {
                _phoneTextItem.PhoneInput.InputEntry.ReturnCommand = new ThreadSafeCommand(_phoneTextItem.PhoneInput.Unfocus, 300);
            }
        }

        #endregion
        
        #region Helper Classes

        /// <summary>
        /// Holds the data SaveState writes and RestoreState reads; every property has a public
        /// getter and setter.
        /// </summary>
        public class PageState
        {
            public string Phone { get; set; }

            public string PhoneConfirmation { get; set; }

            public LoginMethod ExpectedLoginMethod { get; set; }
        }

        #endregion
    }
}

/*
 * Lets the user change their password using three inputs (current, new and confirm), four
 * requirement rows between the new and confirm inputs, and a save button. Initialize wires each
 * input to a field view model of ChangePasswordViewModel and chains their return keys. Next moves
 * focus down the form, and Done on the confirm field runs SubmitCommand, the same command the save
 * button is bound to. The save button's command, enabled state and opacity are attached in
 * AddBindings and detached in RemoveBindings. The three typed texts are saved and restored with
 * the page state, and PopulateData runs each time the page appears.
 */
#region

using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels.ChangePassword;
using NordaTia.Views.ChangePassword;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;
using StyleExtensions = Common.UI.Extensions.StyleExtensions;
using Styles = NordaTia.Resources.AppResources.Styles;
using Colors = NordaTia.Resources.AppResources.Colors;
using Strings = NordaTia.Resources.Multilingual.Labels;

#endregion

namespace NordaTia.Pages.ChangePassword
{
	public class ChangePasswordPage : BaseNavigationPage<ChangePasswordViewModel>, IRestorablePage<ChangePasswordPage.PageState>
	{
        #region Fields

        private RowPasswordInput _currentPasswordItemView;
        private RowPasswordInput _newPasswordItemView;
        private RowPasswordInput _confirmPasswordItemView;

        private ExtendedLabel _requirementsLabel;
        private RequirementItemView _lengthRequirementView;
        private RequirementItemView _lowerCaseRequirementView;
        private RequirementItemView _upperCaseRequirementView;
        private RequirementItemView _numberRequirementView;

        private ExtendedButton _saveButton;

        #endregion

        #region Constructors

        public ChangePasswordPage() : base(true, false, false, true, false) {}

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Copies the text of all three inputs from their view models; the requirement rows are not
        /// saved.
        /// </summary>
        public PageState SaveState()
		{
			return new PageState
			{
				CurrentPassword = ViewModel.CurrentPasswordViewModel.Text,
				NewPassword = ViewModel.NewPasswordViewModel.Text,
				ConfirmPassword = ViewModel.ConfirmPasswordViewModel.Text,
			};
		}

		/// <summary>
		/// Assigns the texts back to the same view models the inputs were given in Initialize, so
		/// the restored values reach the form through them.
		/// </summary>
		public void RestoreState(PageState state)
		{
			ViewModel.CurrentPasswordViewModel.Text = state.CurrentPassword;
			ViewModel.NewPasswordViewModel.Text = state.NewPassword;
			ViewModel.ConfirmPasswordViewModel.Text = state.ConfirmPassword;
		}

        #endregion

        #region Methods

        protected override void Initialize()
        {
            // Each input gets its view model directly from ChangePasswordViewModel, so the page
            // and its view model work on the same field instances.
            _currentPasswordItemView = new RowPasswordInput
            {
	            ViewModel = ViewModel.CurrentPasswordViewModel,
            };

            _currentPasswordItemView.InputEntry.ReturnType = ReturnType.Next;
            // The lambda reads _newPasswordItemView only when the return key is pressed, so it
            // works even though that field is assigned a few lines below.
            _currentPasswordItemView.InputEntry.ReturnCommand = new ThreadSafeCommand(() => _newPasswordItemView.Focus());

            _newPasswordItemView = new RowPasswordInput
            {
                Margin = new Thickness { Top = DeviceExtensions.OnDevice(30, 45) },
                ViewModel = ViewModel.NewPasswordViewModel,
            };

            _newPasswordItemView.InputEntry.ReturnType = ReturnType.Next;
            // Next on the new password moves focus to the confirm input and skips the requirement
            // rows between them.
            _newPasswordItemView.InputEntry.ReturnCommand = new ThreadSafeCommand(() => _confirmPasswordItemView.Focus());

            _requirementsLabel = new ExtendedLabel
            {
                Margin = new Thickness { Left = Constants.HorizontalPadding },
                Text = Strings.PasswordRequirements,
                VerticalTextAlignment = TextAlignment.Center
            };

            _lengthRequirementView = new RequirementItemView
            {
                ViewModel = ViewModel.LengthRequirementViewModel
            };

            _lowerCaseRequirementView = new RequirementItemView
            {
                ViewModel = ViewModel.LowerCaseRequirementViewModel
            };

            _upperCaseRequirementView = new RequirementItemView
            {
                ViewModel = ViewModel.UpperCaseRequirementViewModel
            };

            _numberRequirementView = new RequirementItemView
            {
                ViewModel = ViewModel.NumberRequirementViewModel
            };

            _confirmPasswordItemView = new RowPasswordInput
            {
                Margin = new Thickness { Top = DeviceExtensions.OnDevice(20, 30) },
                ViewModel = ViewModel.ConfirmPasswordViewModel,
            };

            // Done on the last field submits directly through SubmitCommand. Paste is turned off,
            // so the confirmation has to be typed.
            _confirmPasswordItemView.InputEntry.ReturnType = ReturnType.Done;
            _confirmPasswordItemView.InputEntry.ReturnCommand = ViewModel.SubmitCommand;
            _confirmPasswordItemView.InputEntry.IsPasteActionDisabled = true;

            // The three inputs and the four requirement views are registered in Subviews before
            // base.Initialize runs; the requirements label and the save button are not.
            Subviews.Add(_currentPasswordItemView);
            Subviews.Add(_newPasswordItemView);
            Subviews.Add(_confirmPasswordItemView);
            Subviews.Add(_lengthRequirementView);
            Subviews.Add(_lowerCaseRequirementView);
            Subviews.Add(_upperCaseRequirementView);
            Subviews.Add(_numberRequirementView);

            base.Initialize();

            // Disabled text stays white because UseCustomDisableTextColor is set; the dimming of a
            // disabled button comes from the opacity binding in AddBindings.
            _saveButton = new ExtendedButton
            {
                Text = Common.Resources.Multilingual.CommonLabels.Save,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                ContentInsets = NordaTia.Resources.AppResources.SafeAreaResources.ButtonMainContentInsets
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Everything scrolls together, including the save button, which follows the fields in
            // the same root stack.
            var container = new ScrollView
            {
                BackgroundColor = Colors.Background.LightGray,
                VerticalOptions = LayoutOptions.Fill,
            };

            var root = new StackLayout();

            // The fields' stack uses StartAndExpand to take the spare height, which pushes the
            // save button, set to End, to the bottom of the root stack.
            root.Children.Add(
                new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        _currentPasswordItemView,

                        _newPasswordItemView,

                        _requirementsLabel,
                        _lengthRequirementView,
                        _lowerCaseRequirementView,
                        _upperCaseRequirementView,
                        _numberRequirementView,

                        _confirmPasswordItemView
                    }
                });

            root.Children.Add(_saveButton);

            container.Content = root;

            Content = container;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _requirementsLabel.SetStyle(Styles.ChangePassword.RequirementLabel);

            _saveButton.SetStyle(Styles.Buttons.ButtonMain);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // The button's command, whether it can be pressed, and its opacity all follow the view
            // model. The opacity is derived from IsSubmitButtonEnabled by DisableOpacityConverter.
            _saveButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SubmitCommand));
            _saveButton.SetBinding(IsEnabledProperty, nameof(ChangePasswordViewModel.IsSubmitButtonEnabled));
            _saveButton.SetBinding(
                OpacityProperty,
                nameof(ChangePasswordViewModel.IsSubmitButtonEnabled),
                converter: new DisableOpacityConverter());
        }

        protected override void RemoveBindings()
        {
            // Bindings are removed in the reverse of the order they were added, before
            // base.RemoveBindings runs; AddBindings calls its base first.
            _saveButton.RemoveBinding(OpacityProperty);
            _saveButton.RemoveBinding(IsEnabledProperty);
            _saveButton.RemoveBinding(Button.CommandProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // PopulateData runs on every appearance of the page.
            ViewModel.PopulateData();
        }

        #endregion

        #region Inner Types

        /// <summary>
        /// Holds the raw text of the three inputs for page restore.
        /// </summary>
        public class PageState
        {
            public string CurrentPassword { get; set; }
            public string NewPassword { get; set; }
            public string ConfirmPassword { get; set; }
        }

        #endregion
    }
}

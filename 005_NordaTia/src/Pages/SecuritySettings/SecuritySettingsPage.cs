/*
 * Builds a scrollable security settings form with a login method row, a birthdate row, two
 * question and answer pairs and a change-password row. A Save button sits below the form, outside
 * the scroll area. Initialize wraps each of the view model's child view models in a row and
 * registers the rows in Subviews; the section labels and the button are created after
 * base.Initialize and appear only in BuildLayout. The button's command, enabled state and opacity
 * bind to SaveCommand and IsSaveButtonEnabled. SaveState and RestoreState carry the login method,
 * birthdate, answer texts and three change flags, and a restore raises IsRestoring first.
 */
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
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
    public class SecuritySettingsPage : BaseNavigationPage<SecuritySettingsViewModel>, IRestorablePage<SecuritySettingsPage.PageState>
    {
        private ExtendedLabel _question1Label;
        private ExtendedLabel _question2Label;
        private RowLabeledOptionView _loginMethodView;
        private RowTextView _birthdateView;
        private RowTextInput _answer1View;
        private RowTextInput _answer2View;
        private RowOptionView _question1View;
        private RowOptionView _question2View;
        private RowOptionView _changePasswordView;
        private ExtendedButton _saveButton;
        /// <summary>
        /// OnDevice chooses between 20 and 30 per device; the result is the top gap above each
        /// question label and above the change-password row.
        /// </summary>
        private readonly int SectionVerticalPadding = DeviceExtensions.OnDevice(20, 30);

        /// <summary>
        /// Has no parameters, as restore requires; all content comes from the view model or from
        /// RestoreState.
        /// </summary>
        public SecuritySettingsPage() : base(true, false, false, true, false) { }

        #region Overrides

        /// <summary>
        /// Question selections are not stored, only the answer texts and the IsQuestionChanged
        /// flag.
        /// </summary>
        public PageState SaveState()
            => new PageState
            {
                LoginMethod = ViewModel.LoginMethod,
                Birthdate = ViewModel.BirthdateViewModel.Text,
                Answer1 = ViewModel.Answer1ViewModel.Text,
                Answer2 = ViewModel.Answer2ViewModel.Text,
                IsChanged = ViewModel.IsChanged,
                IsAnswerChanged = ViewModel.IsAnswerChanged,
                IsQuestionChanged = ViewModel.IsQuestionChanged
            };

        public void RestoreState(PageState state)
        {
            // IsRestoring is raised before any field is written, and this class never lowers it.
            ViewModel.IsRestoring = true;

            ViewModel.LoginMethod = state.LoginMethod;
            ViewModel.BirthdateViewModel.Text = state.Birthdate;
            ViewModel.Answer1ViewModel.Text = state.Answer1;
            ViewModel.Answer2ViewModel.Text = state.Answer2;

            // The three flags are assigned after the texts, so whatever the text setters do to
            // them, the saved values are the ones that remain.
            ViewModel.IsChanged = state.IsChanged;
            ViewModel.IsAnswerChanged = state.IsAnswerChanged;
            ViewModel.IsQuestionChanged = state.IsQuestionChanged;
        }

        protected override void Initialize()
        {
            _loginMethodView = new RowLabeledOptionView { ViewModel = ViewModel.LoginMethodViewModel };
            _birthdateView = new RowTextView { ViewModel = ViewModel.BirthdateViewModel };
            _question1View = new RowOptionView { ViewModel = ViewModel.Question1ViewModel };
            _answer1View = new RowTextInput { ViewModel = ViewModel.Answer1ViewModel };
            _question2View = new RowOptionView { ViewModel = ViewModel.Question2ViewModel };
            _answer2View = new RowTextInput { ViewModel = ViewModel.Answer2ViewModel };
            // Only this row gets a top margin, which separates the change-password row from the
            // question section above it.
            _changePasswordView = new RowOptionView { Margin = new Thickness { Top = SectionVerticalPadding }, ViewModel = ViewModel.ChangePasswordViewModel };

            Subviews.Add(_loginMethodView);
            Subviews.Add(_birthdateView);
            Subviews.Add(_question1View);
            Subviews.Add(_answer1View);
            Subviews.Add(_question2View);
            Subviews.Add(_answer2View);
            // The question labels and the Save button are not added to Subviews; they are built
            // after base.Initialize.
            Subviews.Add(_changePasswordView);

            base.Initialize();

            // Left is the shared horizontal padding, top is SectionVerticalPadding and bottom is
            // 5, so each question title sits 5 units above its option row. Both labels use this
            // same Thickness.
            var questionLabelMargin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, SectionVerticalPadding, 0, 5);
            _question1Label = new ExtendedLabel { Text = Labels.FirstSecurityQuestion, Margin = questionLabelMargin };
            _question2Label = new ExtendedLabel { Text = Labels.SecondSecurityQuestion, Margin = questionLabelMargin };
            // With UseCustomDisableTextColor set, the text stays white when the button is
            // disabled, and the opacity binding does the dimming.
            _saveButton = new ExtendedButton { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.End, Text = CommonLabels.Save, DisableTextColor = Color.White, UseCustomDisableTextColor = true, ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            var stackLayout = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    new ScrollView
                    {
                        // StartAndExpand lets the scroll view take the free height, which keeps
                        // the End-aligned Save button pinned at the bottom and outside the
                        // scrolled content.
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        Content = new StackLayout
                        {
                            Spacing = 0,
                            Children =
                            {
                                _loginMethodView,
                                _birthdateView,
                                _question1Label,
                                _question1View,
                                _answer1View,
                                _question2Label,
                                _question2View,
                                _answer2View,
                                _changePasswordView
                            }
                        }
                    },
                    _saveButton
                }
            };

            Content = stackLayout;
        }
        
        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            // Both question labels share the My Profile section title style.
            _question1Label.SetStyle(AppResources.Styles.MyProfile.SectionNameLabel);
            _question2Label.SetStyle(AppResources.Styles.MyProfile.SectionNameLabel);

            _saveButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _saveButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            // Enabled state and opacity follow the same IsSaveButtonEnabled flag, and
            // DisableOpacityConverter turns the bool into an opacity.
            _saveButton.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsSaveButtonEnabled));
            _saveButton.SetBinding(VisualElement.OpacityProperty, nameof(ViewModel.IsSaveButtonEnabled), converter: new DisableOpacityConverter());
        }

        protected override void RemoveBindings()
        {
            // Bindings are removed in the reverse order of AddBindings, before base.RemoveBindings
            // runs.
            _saveButton.RemoveBinding(VisualElement.OpacityProperty);
            _saveButton.RemoveBinding(VisualElement.IsEnabledProperty);
            _saveButton.RemoveBinding(Button.CommandProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // PopulateData runs on every appearance, so the view model reloads each time the page
            // comes back into view.
            ViewModel.PopulateData();
        }

        #endregion

        #region Helper Classes

        /// <summary>
        /// Holds the data SaveState writes and RestoreState reads; every property has a public
        /// getter and setter.
        /// </summary>
        public class PageState
        {
            public LoginMethod LoginMethod { get; set; }

            public string Birthdate { get; set; }

            public string Answer1 { get; set; }

            public string Answer2 { get; set; }

            public bool IsChanged { get; set; }

            public bool IsAnswerChanged { get; set; }

            public bool IsQuestionChanged { get; set; }
        }

        #endregion
    }
}

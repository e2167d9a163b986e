/*
 * Shows a phone verification screen where the user types a numeric code. Around the entry it
 * places status texts, an optional changes-saved notice, a resend link and a bottom action button.
 * Controls are created in Initialize, stacked in BuildLayout with the bottom button under an
 * expanding content area, and styled in ApplyStyles. Bindings let the view model drive almost
 * everything visible: texts, visibility, the result image and whether the bottom button is
 * enabled. The code row and the result image never show together, because both hang off
 * IsResultVisible, one through an inverting converter. SaveState and RestoreState copy the view
 * model's display state, so a restored page shows the same texts, code, error and flags.
 */
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore.Interfaces;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Validators;
using NordaTia.CustomControls;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.PhoneVerification;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Pages.PhoneVerification
{
    /// <summary>
    /// Restorable through PageState. The parameterless constructor builds the page with the
    /// changes-saved notice off, and RestoreState overwrites the view model from saved values.
    /// </summary>
    public class PhoneVerificationPage : BaseNavigationPage<PhoneVerificationViewModel>,
        IRestorablePage<PhoneVerificationPage.PageState>
    {
        private ExtendedLabel _changeSavedLabel;
        private ExtendedLabel _topStateLabel;
        private ExtendedLabel _bottomStateLabel;
        private ExtendedLabel _middleStateLabel;
        private ExtendedLabel _codeLabel;
        private ExtendedLabel _codeErrorLabel;
        private ExtendedEntry _codeEntry;
        private Grid _codeGrid;
        private Image _resultImage;

        private ExtendedButton _resendButton;
        private ExtendedButton _bottomButton;

        /// <summary>
        /// Scaled once per page by DeviceValue. The image's vertical margin is half of it using
        /// integer division: if the scaled value is 50, that gives 25 above and 25 below.
        /// </summary>
        private readonly int ImageSize = DeviceValue(50);

        public PhoneVerificationPage() : this(false) { }

        /// <summary>
        /// The flag goes straight to the view model; it is the label's IsVisible binding, not this
        /// constructor, that shows the notice.
        /// </summary>
        public PhoneVerificationPage(bool isChangesSavedVisible)
        : base(hasNavigationBar: true, hasLoadingIndicator: true)
        {
            ViewModel.IsChangesSavedVisible = isChangesSavedVisible;
        }

        /// <summary>
        /// Saves the status texts, the button text, the typed code and its error along with the
        /// visibility and success flags. IsFirstLoad is not saved.
        /// </summary>
        public PageState SaveState()
        {
            return new PageState
            {
                IsChangesSavedVisible = ViewModel.IsChangesSavedVisible,
                IsResultVisible = ViewModel.IsResultVisible,
                TopStatusText = ViewModel.TopStatusText,
                BottomStatusText = ViewModel.BottomStatusText,
                BottomButtonText = ViewModel.BottomButtonText,
                IsCancelButtonVisible = ViewModel.IsCancelButtonVisible,
                Success = ViewModel.Success,
                IsResendButtonVisible = ViewModel.IsResendButtonVisible,
                Code = ViewModel.Code,
                Error = ViewModel.Error
            };
        }

        public void RestoreState(PageState state)
        {
            // Cleared before the saved values are copied in. This is the only place on the page
            // that sets it, so a page built only through the constructors keeps the view model's
            // own value.
            ViewModel.IsFirstLoad = false;
            ViewModel.IsChangesSavedVisible = state.IsChangesSavedVisible;
            ViewModel.IsResultVisible = state.IsResultVisible;
            ViewModel.TopStatusText = state.TopStatusText;
            ViewModel.BottomStatusText = state.BottomStatusText;
            ViewModel.BottomButtonText = state.BottomButtonText;
            ViewModel.IsCancelButtonVisible = state.IsCancelButtonVisible;
            ViewModel.Success = state.Success;
            ViewModel.IsResendButtonVisible = state.IsResendButtonVisible;
            ViewModel.Code = state.Code;
            ViewModel.Error = state.Error;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Starts with the Verify label, but its text is later bound to BottomButtonText. The
            // custom white disabled text colour keeps the label white when IsBottomButtonEnabled
            // turns the button off.
            _bottomButton = new ExtendedButton
            {
                Text = Labels.Verify,
                VerticalOptions = LayoutOptions.End,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true
            };

            _resendButton = new ExtendedButton
            {
                Text = Labels.ResendCode,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };

            // Hidden here; it is shown only through the IsChangesSavedVisible binding, which the
            // constructor argument feeds.
            _changeSavedLabel = new ExtendedLabel
            {
                Margin = new Thickness { Bottom = DeviceValue(6) },
                HorizontalTextAlignment = TextAlignment.Center,
                Text = $"{Labels.ChangesSaved}!",
                IsVisible = false
            };

            // Status texts are centered and capped by MaxRowsCount: three rows for the top text
            // and two for the bottom one.
            _topStateLabel = new ExtendedLabel
            {
                Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                MaxRowsCount = 3
            };

            _bottomStateLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                MaxRowsCount = 2
            };

            _middleStateLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Labels.DeliveringMessage,
                IsVisible = false
            };

            _codeLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Labels.VerificationCode
            };

            _codeErrorLabel = new ExtendedLabel
            {
                Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0)
                {
                    Top = 5
                },
                HorizontalTextAlignment = TextAlignment.Start
            };

            // A numeric keyboard plus a NumericValidator govern input, and the entry's Text
            // binding carries the result into ViewModel.Code.
            _codeEntry = new ExtendedEntry
            {
                Keyboard = Keyboard.Numeric,
                Validator = new NumericValidator(4, 0),
                ReturnType = ReturnType.Done,
                Placeholder = Labels.VerificationCodePlaceholder,
                HasBorder = false
            };

            // Three columns: the label and the vertical separator take their natural widths, and
            // the star column gives the entry all remaining width. Each child tuple is (view,
            // column, row), all in row 0.
            _codeGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                HeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight,
                Children =
                {
                    { _codeLabel, 0, 0 },
                    { new SeparatorView(SeparatorView.Orientation.Vertical), 1, 0 },
                    { _codeEntry, 2, 0 }
                },
                ColumnSpacing = Common.Resources.AppResources.Constants.HorizontalPadding,
                BackgroundColor = Color.White,
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 5),
                Margin = new Thickness(0) { Top = Common.Resources.AppResources.Constants.HorizontalPadding },
            };

            // Hidden until IsResultVisible is bound true; its picture comes from the ResultImage
            // binding.
            _resultImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, ImageSize / 2),
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                IsVisible = false
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The inner stack fills and expands, so the bottom button, added after it to the outer
            // stack, stays at the bottom edge.
            var contentStack = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        // Spacing is zero, so gaps come from margins and padding. The error label
                        // sits in a ContentView with a fixed DeviceValue(32) height, which keeps
                        // the rows below from shifting when Error text appears or clears.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0, Common.Resources.AppResources.Constants.HorizontalPadding),
                        Spacing = 0,
                        Children =
                        {
                            _changeSavedLabel,
                            _resultImage,
                            _topStateLabel,
                            _codeGrid,
                            new ContentView
                            {
                                HeightRequest = DeviceValue(32),
                                Content = _codeErrorLabel
                            },
                            _middleStateLabel,
                            _bottomStateLabel,
                            _resendButton
                        }
                    }
                },
                BackgroundColor = AppResources.Colors.Background.LightGray
            };

            contentStack.Children.Add(_bottomButton);

            Content = contentStack;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _changeSavedLabel.SetStyle(AppResources.Styles.MyProfile.CountryLabel);
            _topStateLabel.SetStyle(AppResources.Styles.MyProfile.CountryLabel);
            _codeEntry.SetStyle(AppResources.Styles.MyProfile.ValueEntry);
            _codeErrorLabel.SetStyle(AppResources.Styles.MyProfile.ErrorLabel);
            _codeLabel.SetStyle(AppResources.Styles.MyProfile.CountryLabel);
            _middleStateLabel.SetStyle(AppResources.Styles.MyProfile.PopupTextLabel);
            _bottomStateLabel.SetStyle(AppResources.Styles.MyProfile.PopupTextLabel);
            _resendButton.SetStyle(AppResources.Styles.Buttons.Link);
            _bottomButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // Inverts a bool. When IsResultVisible is true the code grid is hidden, and when it is
            // false the grid shows again.
            var boolInvertConverter = new GenericValueConverter<bool, bool>(isVisible => !isVisible);

            // BackButton comes from the base page; binding it here lets the view model hide it
            // through IsCancelButtonVisible.
            BackButton.SetBinding(IsVisibleProperty, nameof(ViewModel.IsCancelButtonVisible));

            _changeSavedLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsChangesSavedVisible));

            _resultImage.SetBinding(Image.SourceProperty, nameof(ViewModel.ResultImage));
            _resultImage.SetBinding(IsVisibleProperty, nameof(ViewModel.IsResultVisible));

            _topStateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.TopStatusText));

            // The middle and bottom labels share IsBottomLabelsVisible, so they show and hide
            // together, while only the bottom one has bound text.
            _middleStateLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsBottomLabelsVisible));

            _bottomStateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.BottomStatusText));
            _bottomStateLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsBottomLabelsVisible));

            _codeGrid.SetBinding(IsVisibleProperty, nameof(ViewModel.IsResultVisible), converter: boolInvertConverter);
            _codeErrorLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Error));
            _codeEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.Code));

            _resendButton.SetBinding(Button.CommandProperty, nameof(ViewModel.ResendCommand));
            _resendButton.SetBinding(IsVisibleProperty, nameof(ViewModel.IsResendButtonVisible));

            _bottomButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
            _bottomButton.SetBinding(Button.TextProperty, nameof(ViewModel.BottomButtonText));
            _bottomButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsBottomButtonEnabled));
            // Opacity follows the same enabled flag through DisableOpacityConverter, so a disabled
            // button still looks different even though its text colour stays white.
            _bottomButton.SetBinding(OpacityProperty,
                nameof(ViewModel.IsBottomButtonEnabled),
                converter: new DisableOpacityConverter());
        }

        protected override void RemoveBindings()
        {
            // Mirrors AddBindings in reverse: each binding added there is removed here, and base
            // cleanup runs last.
            _bottomButton.RemoveBinding(OpacityProperty);
            _bottomButton.RemoveBinding(IsEnabledProperty);
            _bottomButton.RemoveBinding(Button.TextProperty);
            _bottomButton.RemoveBinding(Button.CommandProperty);

            _resendButton.RemoveBinding(IsVisibleProperty);
            _resendButton.RemoveBinding(Button.CommandProperty);

            _codeEntry.RemoveBinding(Entry.TextProperty);
            _codeErrorLabel.RemoveBinding(Label.TextProperty);
            _codeGrid.RemoveBinding(IsVisibleProperty);

            _bottomStateLabel.RemoveBinding(IsVisibleProperty);
            _bottomStateLabel.RemoveBinding(Label.TextProperty);

            _middleStateLabel.RemoveBinding(IsVisibleProperty);

            _topStateLabel.RemoveBinding(Label.TextProperty);

            _resultImage.RemoveBinding(IsVisibleProperty);
            _resultImage.RemoveBinding(Image.SourceProperty);

            _changeSavedLabel.RemoveBinding(IsVisibleProperty);

            BackButton.RemoveBinding(IsVisibleProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Called on every appearance, not only the first.
            ViewModel.PopulateData();
        }
        
        /// <summary>
        /// Plain state holder with no base class, unlike OfferPage.PageState. Each property maps
        /// one-to-one to the view model property of the same name.
        /// </summary>
        public class PageState
        {
            public bool IsChangesSavedVisible { get; set; }
            public bool IsResultVisible { get; set; }
            public string TopStatusText { get; set; }
            public string BottomStatusText { get; set; }
            public string BottomButtonText { get; set; }
            public bool IsCancelButtonVisible { get; set; }
            public bool Success { get; set; }
            public bool IsResendButtonVisible { get; set; }
            public string Code { get; set; }
            public string Error { get; set; }
        }
    }
}

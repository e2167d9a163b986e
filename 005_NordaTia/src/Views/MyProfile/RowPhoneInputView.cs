/*
 * Shows a phone number row: a country selector on the left and a phone entry on the right, with
 * the number formatted by the selected country's phone template. The view model is also handed to
 * the nested TextInputView through its PhoneInputViewModel. The mask comes from
 * Country.PhoneTemplate through a private bindable property. On iOS a PhoneMaskBehavior on the
 * entry applies it, with an overlaid label showing the part of the mask not yet typed; on other
 * platforms the entry's own Mask property applies it. AddBindings calls ViewModel.Subscribe and
 * RemoveBindings calls UnSubscribe, so the two must stay paired.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Behaviors;
using Common.UI.Converters;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.CustomControls;
using NordaTia.Resources;
using NordaTia.ViewModels.MyProfile;
using NordaTia.Views.Shared;
using Xamarin.Forms;
using AppStyles = NordaTia.Resources.AppResources.Styles.MyProfile;
using AppConstants = NordaTia.Resources.AppResources.Constants;
using Common.Helpers;

namespace NordaTia.Views.MyProfile
{

    public class RowPhoneInputView : BaseRowView<RowPhoneInputViewModel>
    {
        /// <summary>
        /// Bound to Country.PhoneTemplate. Each change is applied to the entry in OnPropertyChanged
        /// rather than read directly.
        /// </summary>
        private static readonly BindableProperty PhoneMaskProperty = BindingHelper.Create<RowPhoneInputView, string>(nameof(PhoneMask));
        
        public readonly TextInputView PhoneInput;
        private Label _countryLabel;
        private Label _phoneLabel;
        private Label _maskLabel;
        private Image _arrowImage;
        private readonly PhoneMaskBehavior _phoneMaskBehavior;

        /// <summary>
        /// Setting the view model also assigns the child input's view model. The setter
        /// dereferences value, so it expects a non-null view model.
        /// </summary>
        public new RowPhoneInputViewModel ViewModel
        {
            get => base.ViewModel;
            set
            {
                base.ViewModel = value;
                PhoneInput.ViewModel = value.PhoneInputViewModel;
            }
        }

        private string PhoneMask
        {
            get => (string)GetValue(PhoneMaskProperty);
            set => SetValue(PhoneMaskProperty, value);
        }
        
        /// <summary>
        /// The mask behavior is created once, here, but is attached to the entry only on iOS, in
        /// Initialize.
        /// </summary>
        public RowPhoneInputView()
        {
            PhoneInput = new TextInputView
            {
                InputEntry = { Keyboard = Keyboard.Telephone },
                AutomationId = nameof(RowPhoneInputView) + "_PhoneInput"
            };

            _phoneMaskBehavior = new PhoneMaskBehavior();
        }

        public override void Initialize()
        {
            Subviews.Add(PhoneInput);

            base.Initialize();

            _countryLabel = new Label { VerticalOptions = LayoutOptions.Center, AutomationId = GetType().Name + "__countryLabel" };
            _phoneLabel = new Label { VerticalOptions = LayoutOptions.Center, Margin = new Thickness { Left = Common.Resources.AppResources.Constants.HorizontalPadding }, AutomationId = GetType().Name + "__phoneLabel"};
            _maskLabel = new Label { VerticalOptions = LayoutOptions.Center, AutomationId = GetType().Name + "__maskLabel" };
                
            _arrowImage = new Image
            {
                HeightRequest = 10.DeviceValue(),
                AutomationId = GetType().Name + "__arrowImage",
                Source = "forward_arrow"
            };

            if (Device.RuntimePlatform == Device.iOS)
            {
                PhoneInput.InputEntry.Behaviors.Add(_phoneMaskBehavior);
            }
        }

        public override void BuildLayout()
        {
            base.BuildLayout();
            // Column 0 holds the country selector at a fixed width, column 1 a vertical separator,
            // and column 2 takes the rest for the phone input. Row 1 holds the bottom separator.
            var grid = new Grid
            {
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = 90.DeviceValue()},
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = GridLength.Star}
                }
            };
            // The command is read from ViewModel when the layout is built, not bound. ViewModel
            // must therefore be set before BuildLayout, and a later view model change does not
            // update this tap.
            grid.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { _countryLabel, _arrowImage },
                    Padding = Common.Resources.AppResources.Constants.HorizontalPadding,
                    Spacing = Common.Resources.AppResources.Constants.HorizontalPadding,
                    GestureRecognizers =
                    {
                        new TapGestureRecognizer { Command = ViewModel.ChangeCountryCommand }
                    }
                }, 0, 0);
            grid.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical)
                {
                    Margin = new Thickness(0, AppConstants.SeparatorPadding)
                }, 1, 0);
            // This stack shares cell (2,0) with PhoneInput and matches its top padding. The phone
            // label repeats the typed text in a transparent colour, so it occupies the same width,
            // and the mask label starts right after it, seemingly continuing the typed text.
            grid.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness { Top = PhoneInput.TopPadding },
                    Spacing = 2,
                    Children = { _phoneLabel, _maskLabel }
                }, 2, 0);
            grid.Children.Add(PhoneInput, 2, 0);
            // The arguments are left, right, top, bottom, so the separator spans columns 0–2 in
            // row 1.
            grid.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 3, 1, 2);
            Content = grid;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
            _countryLabel.SetStyle(AppStyles.CountryLabel);
            _phoneLabel.SetStyle(AppStyles.ValueEntry);
            // This must come after SetStyle so the style does not replace the transparent colour.
            _phoneLabel.TextColor = Color.Transparent;
            _maskLabel.SetStyle(AppStyles.ValueEntry);
        }

        public override void AddBindings()
        {
            base.AddBindings();
            
            ViewModel.Subscribe();
            
            _countryLabel.SetBinding(Label.TextProperty, $"{nameof(ViewModel.Country)}.{nameof(ViewModel.Country.ShortName)}");
            // When country selection is disabled, the converter changes the label's opacity and
            // the arrow is hidden.
            _countryLabel.SetBinding(OpacityProperty, nameof(ViewModel.IsSelectCountryEnabled), converter: new DisableOpacityConverter());
            _arrowImage.SetBinding(IsVisibleProperty, nameof(ViewModel.IsSelectCountryEnabled));
            _phoneLabel.SetBinding(Label.TextProperty, $"{nameof(ViewModel.PhoneInputViewModel)}.{nameof(ViewModel.PhoneInputViewModel.Text)}");

            // The unfilled-mask hint is bound only on iOS, the only platform that uses the
            // behavior-based mask.
            if (Device.RuntimePlatform == Device.iOS)
            {
                _maskLabel.SetBinding(Label.TextProperty, $"{nameof(ViewModel.UnfilledPartMask)}");
            }

            this.SetBinding(PhoneMaskProperty, $"{nameof(ViewModel.Country)}.{nameof(ViewModel.Country.PhoneTemplate)}");
        }

        public override void RemoveBindings()
        {
            RemoveBinding(PhoneMaskProperty);

            if (Device.RuntimePlatform == Device.iOS)
            {
                _maskLabel.RemoveBinding(Label.TextProperty);
            }
            _phoneLabel.RemoveBinding(Label.TextProperty);
            _arrowImage.RemoveBinding(IsVisibleProperty);
            _countryLabel.RemoveBinding(OpacityProperty);
            _countryLabel.RemoveBinding(Label.TextProperty);
            // This is called after the bindings are removed, to balance the Subscribe call in
            // AddBindings.
            ViewModel.UnSubscribe();
            
            base.RemoveBindings();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == PhoneMaskProperty.PropertyName)
            {
                // The new template goes to the behavior on iOS, or to the entry's Mask elsewhere.
                // The placeholder is refreshed afterwards in both cases.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    _phoneMaskBehavior.Mask = PhoneMask;
                }
                else
                {
                    PhoneInput.InputEntry.Mask = PhoneMask;
                }
                ViewModel.UpdatePlaceholder();
            }
        }
    }
}

/*
 * Shows one password requirement as a status icon followed by its text, bound to a
 * RequirementItemViewModel. Initialize creates the icon and label, BuildLayout places them in a
 * horizontal row, ApplyStyles styles the label, and AddBindings binds the text and the Success
 * flag. Each Success change reaches OnPropertyChanged, which swaps the icon and the label color.
 */
using System.Runtime.CompilerServices;
using Common.Infrastructure.Extensions;
using Common.UI.Extensions;
using Common.UI.Views;
using Common.Helpers;
using Common.Resources;
using NordaTia.ViewModels.ChangePassword;
using Xamarin.Forms;

namespace NordaTia.Views.ChangePassword
{
    /// <inheritdoc />
    /// <summary>
    ///     Password requirement item view.
    /// </summary>
    public class RequirementItemView : BaseView<RequirementItemViewModel>
    {
        /// <summary>
        /// Bindable so that the view model's Success value can be bound to it; this view only
        /// reacts to it, through OnPropertyChanged.
        /// </summary>
        protected static readonly BindableProperty SuccessProperty = BindingHelper.Create<RequirementItemView, bool>(nameof(Success));

        /// <summary>
        /// Static, so the size is computed once and shared by every instance; it sets both the
        /// width and the height of the icon.
        /// </summary>
        private static readonly double ImageSize = 20.OnDevice(30);

        private Image _checkImage;
        private Label _requirementLabel;

        protected bool Success
        {
            get => (bool)GetValue(SuccessProperty);
            set => SetValue(SuccessProperty, value);
        }

        /// <inheritdoc />
        public override void Initialize()
        {
            base.Initialize();

            // Starts on the fail image; it changes only when Success changes in OnPropertyChanged.
            _checkImage = new Image
            {
                WidthRequest = ImageSize,
                HeightRequest = ImageSize,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("password_fail")
            };

            _requirementLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        /// <inheritdoc />
        public override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 9.OnDevice(13),
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                Children =
                {
                    _checkImage,
                    _requirementLabel
                }
            };
        }

        /// <inheritdoc />
        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _requirementLabel.SetStyle(NordaTia.Resources.AppResources.Styles.ChangePassword.RequirementLabel);
        }

        /// <inheritdoc />
        public override void AddBindings()
        {
            base.AddBindings();
            
            _requirementLabel.SetBinding(Label.TextProperty, nameof(RequirementItemViewModel.Text));
            this.SetBinding(SuccessProperty, nameof(RequirementItemViewModel.Success));
        }

        /// <inheritdoc />
        public override void RemoveBindings()
        {
            // Bindings are removed in the reverse order of AddBindings, and before the base call.
            RemoveBinding(SuccessProperty);
            _requirementLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only Success changes touch the icon and the color; every other property passes
            // through to the base unchanged. Example: Success true shows password_success with
            // AdditionalGreen text, and false shows password_fail with AdditionalGray text.
            if (propertyName == SuccessProperty.PropertyName)
            {
                _checkImage.Source = ImageSource.FromFile(Success ? "password_success" : "password_fail");
                _requirementLabel.TextColor = Success
                                                    ? NordaTia.Resources.AppResources.Colors.AppColors.AdditionalGreen
                                                    : NordaTia.Resources.AppResources.Colors.AppColors.AdditionalGray;
            }
        }
    }
}

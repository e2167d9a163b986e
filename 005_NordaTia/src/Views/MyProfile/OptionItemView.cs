/*
 * Shows a tappable menu entry: an icon, a text label and a forward arrow in one horizontal row.
 * The whole row carries a single tap recognizer whose Command is bound to the view model, so a tap
 * anywhere in the row runs that command. Initialize creates the three controls before BuildLayout
 * arranges them. AddBindings feeds the icon, text and command from OptionItemViewModel, and
 * RemoveBindings drops those three bindings.
 */
using Common.Infrastructure.Extensions;
using Common.UI.Extensions;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using Common.UI.Views;

namespace NordaTia.Views.MyProfile
{
    public class OptionItemView : BaseView<OptionItemViewModel>
    {
        private Image _image;
        private Label _label;
        private Image _arrowImage;
        /// <summary>
        /// Created with the view and attached in BuildLayout; only its Command changes, through
        /// binding.
        /// </summary>
        private readonly TapGestureRecognizer _tapGestureRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// Static, so every instance shares one size chosen once by OnDevice; it sets both the
        /// width and the height of the icon.
        /// </summary>
        private static readonly double ImageSize = DeviceExtensions.OnDevice(24, 32);

        public override void Initialize()
        {
            base.Initialize();

            _image = new Image
            {
                WidthRequest = ImageSize,
                HeightRequest = ImageSize,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, DeviceExtensions.OnDevice(12, 16)),
                AutomationId = $"{this.GetType().Name}__image"
            };

            _label = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, DeviceExtensions.OnDevice(16, 24)),
                AutomationId = $"{this.GetType().Name}__label"
            };

            _arrowImage = new Image
            {
                HeightRequest = DeviceExtensions.OnDevice(10, 15),
                VerticalOptions = LayoutOptions.Center,
                Source = "forward_arrow",
                Margin = DeviceExtensions.OnDevice(12, 16),
                AutomationId = $"{this.GetType().Name}__arrowImage"
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = DeviceExtensions.OnDevice(16, 24),
                Padding = new Thickness(DeviceExtensions.OnDevice(16, 24), 0),
                GestureRecognizers = { _tapGestureRecognizer },
                Children =
                {
                    _image,
                    _label,
                    _arrowImage
                }
            };

            Content = stackLayout;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _label.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.Option);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _image.SetBinding(Image.SourceProperty, nameof(ViewModel.ImageSource));
            _label.SetBinding(Label.TextProperty, nameof(ViewModel.Text));
            _tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.Command));
        }

        public override void RemoveBindings()
        {
            base.RemoveBindings();

            _tapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _label.RemoveBinding(Label.TextProperty);
            _image.RemoveBinding(Image.SourceProperty);
        }
    }
}

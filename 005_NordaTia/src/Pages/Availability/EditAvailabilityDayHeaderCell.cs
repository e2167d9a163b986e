/*
 * Renders a header row: a bold label bound to Text and a plus icon whose tap runs
 * AddAvailabilityCommand on an AvailabilityDayHeaderItemViewModel. Initialize creates the
 * controls; BuildLayout wraps them in a white frame of fixed height, and SetBindings wires them,
 * both relying on fields from Initialize.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Enums;
using NordaTia.ViewModels.MyTime.Availability;
using Xamarin.Forms;

namespace NordaTia.Pages.Availability
{
    public class EditAvailabilityDayHeaderCell : BaseCell<AvailabilityDayHeaderItemViewModel>
    {
        private ExtendedLabel _label;
        private Image _plusButton;
        private TapGestureRecognizer _plusButtonGestureRecognizer;

        protected override void Initialize()
        {
            base.Initialize();

            _label = new ExtendedLabel
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = NordaTia.Resources.AppResources.Styles.Labels.Black15Bold
            };

            // Attached to the ContentView that pads the icon rather than to the image, so the
            // padded area around the 16-unit-high icon also takes the tap.
            _plusButtonGestureRecognizer = new TapGestureRecognizer();

            _plusButton = new Image
            {
                Source = ImageSource.FromFile("plus"),
                HeightRequest = 16.DeviceValue()
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Set before the frame is built because the frame copies Height into its
            // HeightRequest; moving this line below the frame would copy the earlier value
            // instead.
            Height = 38.DeviceValue();

            // Constants come from two AppResources classes: the fully qualified NordaTia one
            // supplies the label style and HeaderRadius, the imported one supplies
            // HorizontalPadding.
            var frame = new ExtendedFrame
            {
                HeightRequest = Height,
                Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0, 0, 0),
                BackgroundColor = Color.White,
                CustomCorners = (ViewCorner.TopLeft, NordaTia.Resources.AppResources.Constants.HeaderRadius),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Children =
                    {
                        _label,
                        new ContentView
                        {
                            Padding = new Thickness(20.DeviceValue(), 11.DeviceValue(), AppResources.Constants.HorizontalPadding.DeviceValue(), 11.DeviceValue()),
                            Content = _plusButton,
                            GestureRecognizers =
                            {
                                _plusButtonGestureRecognizer
                            }
                        }
                    }
                }
            };

            View = frame;

        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _label.SetBinding(Label.TextProperty, nameof(ViewModel.Text));
            _plusButtonGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.AddAvailabilityCommand));
        }
    }
}

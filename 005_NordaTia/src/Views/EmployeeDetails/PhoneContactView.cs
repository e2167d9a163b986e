/*
 * Adds phone and SMS action icons to a contact row bound to a PhoneContactViewModel. Each icon has
 * its own tap recognizer, and AddBindings binds each recognizer's command and each image's source
 * to the view model, so both the icons and the actions come from it. The two icons sit
 * right-aligned in a horizontal stack that is handed to the base class as ContentView.
 */
using Common.UI.CustomControls;
using NordaTia.ViewModels.EmployeeDetails;
using Xamarin.Forms;
using Common.Infrastructure.Extensions;

namespace NordaTia.Views.EmployeeDetails
{
    /// <inheritdoc cref="ContactView{TViewModel}" />
    /// <summary>
    ///     Phone contact view.
    /// </summary>
    public class PhoneContactView : ContactView<PhoneContactViewModel>
    {
        private Image _phoneImage;
        private Image _smsImage;
        private TapGestureRecognizer _smsTapGestureRecognizer;
        private TapGestureRecognizer _phoneTapGestureRecognizer;

        /// <inheritdoc />
        public override void Initialize()
        {
            base.Initialize();

            // The recognizers are created before the images, since each image's initializer adds
            // its recognizer to GestureRecognizers.
            _smsTapGestureRecognizer = new TapGestureRecognizer();
            _phoneTapGestureRecognizer = new TapGestureRecognizer();

            // No Source is set here; the image stays empty until the SmsImageSource binding
            // supplies one.
            _smsImage =
                new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    GestureRecognizers = {_smsTapGestureRecognizer},
                    Margin = new Thickness(0, 6.DeviceValue(), 0, 12.DeviceValue())
                };

            _phoneImage =
                new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    GestureRecognizers = { _phoneTapGestureRecognizer },
                    Margin = new Thickness(0, 6.DeviceValue(), 0, 12.DeviceValue()),
                };
        }

        /// <inheritdoc />
        public override void BuildLayout()
        {
            // ContentView is assigned before base.BuildLayout is called, so the stack is already
            // in place when the base layout runs; phone comes first, so it appears left of the SMS
            // icon.
            ContentView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(16.DeviceValue(), 0),
                Spacing = 16.DeviceValue(),
                Children =
                {
                    _phoneImage,
                    _smsImage
                }
            };

            base.BuildLayout();
        }

        /// <inheritdoc />
        public override void AddBindings()
        {
            base.AddBindings();
            
            // Tapping the SMS image runs SmsCommand and tapping the phone image runs PhoneCommand;
            // neither image responds to a tap until these bindings exist.
            _smsTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.SmsCommand));
            _smsImage.SetBinding(Image.SourceProperty, nameof(ViewModel.SmsImageSource));

            _phoneTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.PhoneCommand));
            _phoneImage.SetBinding(Image.SourceProperty, nameof(ViewModel.PhoneImageSource));
        }

        /// <inheritdoc />
        public override void RemoveBindings()
        {
            base.RemoveBindings();
            
            // Each command and source binding from AddBindings is removed here, after the base
            // bindings.
            _smsTapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _smsImage.RemoveBinding(Image.SourceProperty);
            
            _phoneTapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _phoneImage.RemoveBinding(Image.SourceProperty);
        }
    }
}

/*
 * A round orange button holding an image that floats in the bottom-right corner of its parent.
 * Source and Command are bindable, and OnPropertyChanged forwards them to the inner image and to
 * the tap recognizer. The recognizer sits on the outer view, so taps on the button's margin also
 * fire the command.
 */
using Common.Infrastructure.Extensions;
using static NordaTia.Resources.AppResources.Colors;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using static Common.Helpers.BindingHelper;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.CustomControls
{
    public class FloatingActionButton : ContentView
    {
        private readonly TapGestureRecognizer _tapGestureRecognizer = new TapGestureRecognizer();
        private readonly Image _image = new Image { Margin = DeviceValue(15) };

        /// <summary>
        /// The frame's corner radius is half this value, which turns the square frame into a
        /// circle.
        /// </summary>
        public static readonly float Size = DeviceValue(50);

        /// <summary>
        /// Neither property registers a change callback, so OnPropertyChanged is the only place
        /// that pushes its value to the inner controls.
        /// </summary>
        public static readonly BindableProperty SourceProperty = Create<FloatingActionButton, ImageSource>(
            nameof(Source),
            defaultValue: null);

        public static readonly BindableProperty CommandProperty = Create<FloatingActionButton, ICommand>(
            nameof(Command),
            defaultValue: null);

        public FloatingActionButton()
        {
            VerticalOptions = LayoutOptions.End;
            HorizontalOptions = LayoutOptions.End;

            GestureRecognizers.Add(_tapGestureRecognizer);

            // HasShadow is false on the frame itself; the shadow comes from the platform calls
            // below, with elevation on Android and a gray offset shadow on iOS.
            var button = new Frame
            {
                HeightRequest = Size,
                WidthRequest = Size,
                CornerRadius = Size / 2,
                Padding = 0,
                Margin = new Thickness
                {
                    Right = DeviceValue(25),
                    Bottom = DeviceValue(20)
                },

                BackgroundColor = AppColors.MainOrange,
                BorderColor = AppColors.MainOrange,
                Content = _image,
                HasShadow = false
            };

            button.On<Android>().SetElevation(10);
            button.On<iOS>().SetIsShadowEnabled(true)
                .SetShadowColor(Color.Gray)
                .SetShadowOffset(new Size(5, 5))
                .SetShadowOpacity(0.7)
                .SetShadowRadius(5);

            Content = button;
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call comes first so that other listeners still get the property change
            // notice.
            base.OnPropertyChanged(propertyName);

            if (propertyName == SourceProperty.PropertyName)
            {
                _image.Source = Source;
            }
            else if (propertyName == CommandProperty.PropertyName)
            {
                _tapGestureRecognizer.Command = Command;
            }
        }
    }
}

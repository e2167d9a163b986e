/*
 * Sets a height and font size chosen by OnDevice from two values each, and white text. It also
 * stores red in Background, which is not assigned to BackgroundColor here.
 */
using Xamarin.Forms;
using Common.Infrastructure.Extensions;

namespace Common.UI.CustomControls
{
    public class BadgeLabel : ExtendedLabel
    {
        private readonly int _height = DeviceExtensions.OnDevice(13, 20);
        private readonly int _fontSize = DeviceExtensions.OnDevice(10, 15);
        private readonly Color _backgroundColor = Color.Red;
        private readonly Color _textColor = Color.White;

        public Color Background { get; private set; }
        
        public BadgeLabel()
        {
            HeightRequest = _height;
            FontSize = _fontSize;
            Background = _backgroundColor;
            TextColor = _textColor;
        }
    }
}

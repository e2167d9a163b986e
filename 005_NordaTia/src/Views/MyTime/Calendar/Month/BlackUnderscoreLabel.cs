/*
 * Draws centred text that can carry a black underline while the text keeps its style's colour. Two
 * labels with equal text and style are stacked at one point. The lower copy is black and
 * underlined, and the upper one covers its glyphs, so the black underline stays visible.
 */
using Xamarin.Forms;
using static Common.Resources.AppResources;
using Common.UI.Extensions;

namespace NordaTia.Views.MyTime.Calendar.Month
{
    public class BlackUnderscoreLabel : AbsoluteLayout
    {
        Label _label;
        Label _underlineLabel;

        /// <summary>
        /// Text and IsUnderlined are write-only. Text feeds both labels so the copies keep the same
        /// size and overlap exactly.
        /// </summary>
        public string Text
        {
            set
            {
                _label.Text = value;
                _underlineLabel.Text = value;
            }
        }

        public bool IsUnderlined
        {
            set
            {
                _underlineLabel.TextDecorations = value ? TextDecorations.Underline : TextDecorations.None;
                _underlineLabel.IsVisible = value;
            }
        }

        public BlackUnderscoreLabel()
        {
            _label = new Label();
            _underlineLabel = new Label();

            // The labels and the layout itself are all input-transparent, so taps pass through to
            // whatever lies beneath.
            _label.InputTransparent = true;
            _underlineLabel.InputTransparent = true;
            InputTransparent = true;

            _label.VerticalTextAlignment = TextAlignment.Center;
            _label.HorizontalTextAlignment = TextAlignment.Center;
            _underlineLabel.VerticalTextAlignment = TextAlignment.Center;
            _underlineLabel.HorizontalTextAlignment = TextAlignment.Center;

            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.Center;

            // Added first, the underlined copy is drawn beneath the main label.
            Children.Add(_underlineLabel, new Point(0,0));
            Children.Add(_label, new Point(0,0));
        }

        public void SetStyle(LabelStyle style)
        {
            _label.SetStyle(style);
            _underlineLabel.SetStyle(style);
            // Black is set after the style, so it overrides the style's colour on the underlined
            // copy alone.
            _underlineLabel.TextColor = Color.Black;
        }
    }
}

/*
 * Extends DatePicker with bindable properties for a date format string, a font and a rounded
 * border; the class only stores these values and adds no behaviour of its own.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ExtendedDatePicker : DatePicker
    {
        /// <summary>
        /// DateFormat defaults to an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty DateFormatProperty = BindingHelper.Create<ExtendedEditor, string>(nameof(DateFormat), string.Empty);

        /// <summary>
        /// Font is given no explicit default, so it starts at the default Font value.
        /// </summary>
        public static readonly BindableProperty FontProperty = BindingHelper.Create<ExtendedEditor, Font>(nameof(Font));
        /// <summary>
        /// The border defaults to white, width 1 and corner radius 5, the same defaults
        /// ExtendedEditor uses for its border.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindingHelper.Create<ExtendedEditor, Color>(nameof(BorderColor), Color.White);
        public static readonly BindableProperty BorderWidthProperty = BindingHelper.Create<ExtendedEditor, double>(nameof(BorderWidth), 1d);
        public static readonly BindableProperty BorderCornerRadiusProperty = BindingHelper.Create<ExtendedEditor, double>(nameof(BorderCornerRadius), 5d);

        public string DateFormat
        {
            get => (string)GetValue(DateFormatProperty);
            set => SetValue(DateFormatProperty, value);
        } 

        public Font Font
        {
            get => (Font)GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public double BorderCornerRadius
        {
            get => (double)GetValue(BorderCornerRadiusProperty);
            set => SetValue(BorderCornerRadiusProperty, value);
        }
    }
}

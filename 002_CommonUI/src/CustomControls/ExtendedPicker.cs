/*
 * Extends the Xamarin.Forms Picker with bindable styling values for the selected text, the title,
 * an optional border and the popup background, plus a helper that replaces the item list. Each
 * value is a BindableProperty created through BindingHelper, behind a CLR wrapper that only calls
 * GetValue and SetValue. The class itself never reads these values to draw anything, so bindings
 * and styles may set them in any order.
 */
using System.Collections.Generic;
using Common.Helpers;
using Core.Extensions;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ExtendedPicker : Picker
    {
        public static readonly BindableProperty FontProperty =
            BindingHelper.Create<ExtendedEntry, Font>(nameof(Font));

        /// <summary>
        /// Both text alignments start centred, while TitleAlignment below starts at Start, so a
        /// picker with no settings pairs centred text with a start-aligned title.
        /// </summary>
        public static readonly BindableProperty XAlignProperty =
            BindingHelper.Create<ExtendedPicker, TextAlignment>(nameof(XAlign), TextAlignment.Center);

        public static readonly BindableProperty YAlignProperty =
            BindingHelper.Create<ExtendedPicker, TextAlignment>(nameof(YAlign), TextAlignment.Center);

        public static readonly BindableProperty TitleAlignmentProperty =
            BindingHelper.Create<ExtendedPicker, TextAlignment>(nameof(TitleAlignment), TextAlignment.Start);

        public static readonly BindableProperty TitleColorProperty =
            BindingHelper.Create<ExtendedPicker, Color>(nameof(TitleColor));

        /// <summary>
        /// Kept apart from TitleColor so the title can carry its own colour while the picker is
        /// disabled; like TitleColor, it is created without an explicit default.
        /// </summary>
        public static readonly BindableProperty DisableTitleColorProperty =
            BindingHelper.Create<ExtendedPicker, Color>(nameof(DisableTitleColor));

        public static readonly BindableProperty TitleFontProperty =
            BindingHelper.Create<ExtendedPicker, Font>(nameof(TitleFont));

        /// <summary>
        /// HasBorder starts false, and the width and corner radius start at 0, so all border values
        /// stay off or zero until a caller sets them.
        /// </summary>
        public static readonly BindableProperty HasBorderProperty = BindingHelper.Create<ExtendedPicker, bool>(nameof(HasBorder), false);

        public static readonly BindableProperty BorderColorProperty = BindingHelper.Create<ExtendedPicker, Color>(nameof(BorderColor));

        public static readonly BindableProperty BorderWidthProperty = BindingHelper.Create<ExtendedPicker, double>(nameof(BorderWidth), default(double));

        public static readonly BindableProperty BorderCornerRadiusProperty = BindingHelper.Create<ExtendedPicker, double>(nameof(BorderCornerRadius), default(double));

        public static readonly BindableProperty PopupBackgroundColorProperty = BindingHelper.Create<ExtendedPicker, Color>(nameof(PopupBackgroundColor));

        public Font Font
        {
            get => (Font)GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }

        public TextAlignment XAlign
        {
            get => (TextAlignment)GetValue(XAlignProperty);
            set => SetValue(XAlignProperty, value);
        }

        public TextAlignment YAlign
        {
            get => (TextAlignment)GetValue(YAlignProperty);
            set => SetValue(YAlignProperty, value);
        }

        public TextAlignment TitleAlignment
        {
            get => (TextAlignment)GetValue(TitleAlignmentProperty);
            set => SetValue(TitleAlignmentProperty, value);
        }

        public Color TitleColor
        {
            get => (Color)GetValue(TitleColorProperty);
            set => SetValue(TitleColorProperty, value);
        }

        public Color DisableTitleColor
        {
            get => (Color)GetValue(DisableTitleColorProperty);
            set => SetValue(DisableTitleColorProperty, value);
        }

        public Font TitleFont
        {
            get => (Font)GetValue(TitleFontProperty);
            set => SetValue(TitleFontProperty, value);
        }

        public bool HasBorder
        {
            get => (bool)GetValue(HasBorderProperty);
            set => SetValue(HasBorderProperty, value);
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

        public Color PopupBackgroundColor
        {
            get => (Color)GetValue(PopupBackgroundColorProperty);
            set => SetValue(PopupBackgroundColorProperty, value);
        }

        /// <summary>
        /// Replaces the list instead of appending to it: Items is cleared first, then every string
        /// from options is added in enumeration order. Calling it twice with ["A","B"] leaves two
        /// items, not four, and an empty sequence leaves the picker with none.
        /// </summary>
        public void SetOptions(IEnumerable<string> options)
        {
            Items.Clear();
            Items.AddRange(options);
        }
    }
}

/*
 * Extends the Xamarin.Forms SearchBar with bindable values for the border, the layout background,
 * the corner radius, the icons, a cancel button and its command, an offset and a maximum text
 * length. Every one is a BindableProperty from BindingHelper behind a plain GetValue/SetValue
 * wrapper. The class runs no code of its own, so nothing here checks ranges or links one value to
 * another.
 */
using System.Windows.Input;
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ExtendedSearchBar : SearchBar
    {
        /// <summary>
        /// Here `default` is 0f for float, so the border width starts at zero; the two colours
        /// below start at Color.Default.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindingHelper.Create<ExtendedSearchBar, float>(nameof(BorderWidth), default);

        public static readonly BindableProperty BorderColorProperty = BindingHelper.Create<ExtendedSearchBar, Color>(nameof(BorderColor), Color.Default);

        public static readonly BindableProperty LayoutBackgroundColorProperty = BindingHelper.Create<ExtendedSearchBar, Color>(nameof(LayoutBackgroundColor), Color.Default);

        /// <summary>
        /// Typed bool? with a default of null, which gives a third state apart from true and false,
        /// so readers can tell an unset value from an explicit one.
        /// </summary>
        public static readonly BindableProperty ShowCancelButtonProperty = BindingHelper.Create<ExtendedSearchBar, bool?>(nameof(ShowCancelButton), default);

        /// <summary>
        /// The command is only stored here; setting CancelCommand does not by itself change
        /// ShowCancelButton.
        /// </summary>
        public static readonly BindableProperty CancelCommandProperty = BindingHelper.Create<ExtendedSearchBar, ICommand>(nameof(CancelCommand));

        public static readonly BindableProperty AndroidPhoneOffsetProperty = BindingHelper.Create<ExtendedSearchBar, int>(nameof(AndroidPhoneOffset));

        public static readonly BindableProperty CornerRadiusProperty = BindingHelper.Create<ExtendedSearchBar, int>(nameof(CornerRadius));

        public static readonly BindableProperty SearchIconProperty = BindingHelper.Create<ExtendedSearchBar, ImageSource>(nameof(SearchIcon));

        public static readonly BindableProperty CancelIconProperty = BindingHelper.Create<ExtendedSearchBar, ImageSource>(nameof(CancelIcon));

        /// <summary>
        /// Defaults to int.MaxValue, so an unset limit puts no practical cap on length; this class
        /// does not reject zero or negative values.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindingHelper.Create<ExtendedSearchBar, int>(nameof(MaxLength), int.MaxValue);

        public float BorderWidth
        {
            get => (float)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color LayoutBackgroundColor
        {
            get => (Color)GetValue(LayoutBackgroundColorProperty);
            set => SetValue(LayoutBackgroundColorProperty, value);
        }

        public bool? ShowCancelButton
        {
            get => (bool?)GetValue(ShowCancelButtonProperty);
            set => SetValue(ShowCancelButtonProperty, value);
        }

        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        public int AndroidPhoneOffset
        {
            get => (int)GetValue(AndroidPhoneOffsetProperty);
            set => SetValue(AndroidPhoneOffsetProperty, value);
        }

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public ImageSource SearchIcon
        {
            get => (ImageSource)GetValue(SearchIconProperty);
            set => SetValue(SearchIconProperty, value);
        }

        public ImageSource CancelIcon
        {
            get => (ImageSource)GetValue(CancelIconProperty);
            set => SetValue(CancelIconProperty, value);
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }
    }
}

/*
 * Extends Editor with bindable font, text color, alignment, border, Android shape and disabled
 * background properties, plus plain layout values, and caps its own height. After each size
 * allocation it compares the new height with MaxHeight and pins HeightRequest to that limit once
 * it is exceeded.
 */
using Common.Helpers;
using Common.UI.Enums;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ExtendedEditor : Editor
    {
        public static readonly BindableProperty FontProperty = BindingHelper.Create<ExtendedEditor, Font>(nameof(Font));
        /// <summary>
        /// Text defaults to white, while the constructor sets the placeholder to gray.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindingHelper.Create<ExtendedEditor, Color>(nameof(TextColor), Color.White);
        public static readonly BindableProperty TextAlignmentProperty = BindingHelper.Create<ExtendedEditor, TextAlignment>(nameof(TextAlignment), TextAlignment.Start);
        
        public static readonly BindableProperty BorderWidthProperty = BindingHelper.Create<ExtendedEditor, double>(nameof(BorderWidth), 1d);
        public static readonly BindableProperty CornerRadiusProperty = BindingHelper.Create<ExtendedEditor, double>(nameof(CornerRadius), 5d);
        public static readonly BindableProperty BorderColorProperty = BindingHelper.Create<ExtendedEditor, Color>(nameof(BorderColor), Color.White);
        public static readonly BindableProperty UseAndroidCustomShapeProperty = BindingHelper.Create<ExtendedEditor, bool>(nameof(UseAndroidCustomShape), false);

        /// <summary>
        /// Null means no disabled background color was chosen.
        /// </summary>
        public static readonly BindableProperty DisabledBackgroundColorProperty = BindingHelper.Create<ExtendedEditor, Color?>(nameof(DisabledBackgroundColor));


        public Font Font
        {
            get => (Font)GetValue(FontProperty);
            set => SetValue(FontProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }
        
        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }
        
        /// <summary>
        /// PartialBorderSide, SetContentOffsetToEnd, MaxHeight and LineHeight are plain properties:
        /// not bindable and raising no change notifications.
        /// </summary>
        public Side? PartialBorderSide { set; get; }
        
        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
        
        public bool UseAndroidCustomShape
        {
            get => (bool)GetValue(UseAndroidCustomShapeProperty);
            set => SetValue(UseAndroidCustomShapeProperty, value);
        }

        public Color? DisabledBackgroundColor
        {
            get => (Color?)GetValue(DisabledBackgroundColorProperty);
            set => SetValue(DisabledBackgroundColorProperty, value);
        }
        
        public bool SetContentOffsetToEnd { set; get; }

        /// <summary>
        /// Zero or less turns the height cap off.
        /// </summary>
        public int MaxHeight { set; get; }
        
        public double LineHeight { get; set; }

        public ExtendedEditor()
        {
            PlaceholderColor = Color.Gray;
        }
        
        /// <summary>
        /// With MaxHeight 120 and an allocated height of 180, HeightRequest becomes 120 and layout
        /// runs again. The next allocation of 120 is not above the cap, so it stops there.
        /// HeightRequest is never cleared here, so it stays at the cap even after the text shrinks.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (MaxHeight > 0 && height > MaxHeight)
            {
                HeightRequest = MaxHeight;
            }
        }
    }
}

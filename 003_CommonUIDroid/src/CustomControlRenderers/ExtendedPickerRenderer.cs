/*
 * Applies the ExtendedPicker's font, title color, alignment, background and border to the native
 * picker view. All five setters run once when the element is attached. Afterwards each property
 * change reruns only the setters it affects. SetBorderColor runs after SetBackgroungColor in every
 * path, because when the picker is enabled it replaces the plain background with a stroked
 * drawable.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Common.UI.CustomControls;
using Common.UI.Droid.CustomControlRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(ExtendedPicker), typeof(ExtendedPickerRenderer))]

namespace Common.UI.Droid.CustomControlRenderers
{
    /// <summary>
    /// Extended picker Renderer.
    /// </summary>
    public class ExtendedPickerRenderer : PickerRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedPickerRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public ExtendedPickerRenderer(Context context) : base(context)
        {            
        }

        /// <summary>
        /// The setters assume Element is an ExtendedPicker and use this property without a check.
        /// </summary>
        private ExtendedPicker Picker => Element as ExtendedPicker;

        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            SetFont();
            SetTextColor();
            SetTextAlignment();
            SetBackgroungColor();
            SetBorderColor();
        }

        /// <inheritdoc />
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == ExtendedPicker.FontProperty.PropertyName)
            {
                SetFont();
            }
            else if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                // Enabling or disabling switches between TitleColor and DisableTitleColor, and
                // between the stroked and the plain background.
                SetTextColor();
                SetBorderColor();
            }
            else if (e.PropertyName == ExtendedPicker.TitleColorProperty.PropertyName ||
                e.PropertyName == ExtendedPicker.DisableTitleColorProperty.PropertyName)
                {
                    SetTextColor();
                }
            else if (e.PropertyName == ExtendedPicker.XAlignProperty.PropertyName)
            {
                SetTextAlignment();
            }
            else if (e.PropertyName == Xamarin.Forms.View.BackgroundColorProperty.PropertyName)
            {
                // The border drawable embeds the background color, so it is rebuilt after the
                // background changes.
                SetBackgroungColor();
                SetBorderColor();
            }
            else if (e.PropertyName == ExtendedPicker.BorderColorProperty.PropertyName)
                {
                    SetBorderColor();
                }
        }

        private void SetTextAlignment()
        {
            // Any other XAlign value leaves the current gravity untouched. Center centers in both
            // directions, while Start and End also center vertically.
            switch (Picker.XAlign)
            {
                case TextAlignment.Center:
                    Control.Gravity = GravityFlags.Center;
                    break;
                case TextAlignment.End:
                    Control.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                    break;
                case TextAlignment.Start:
                    Control.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                    break;
            }
        }

        private void SetFont()
        {
            // A non-default font is applied only when it converts to a Typeface; the text size
            // below is set either way.
            if (Picker.Font != Font.Default && Picker.Font.ToTypeface() is Android.Graphics.Typeface typeface)
            {
                Control.Typeface = typeface;
            }

            if (Picker.Font == Font.Default)
            {                
                Control.Typeface = Xamarin.Forms.Font.SystemFontOfSize(17).ToTypeface(); // system default font size
            }

            // Size is in dip: 17 for the default font, otherwise Font.FontSize, for example a
            // FontSize of 14.5 gives 14.5 dip.
            Control.SetTextSize(ComplexUnitType.Dip, (float)(Picker.Font == Font.Default ? 17 : Picker.Font.FontSize));
        }

        private void SetTextColor()
        {
            Control.SetTextColor(Picker.IsEnabled ? Picker.TitleColor.ToAndroid() : Picker.DisableTitleColor.ToAndroid());
        }

        private void SetBackgroungColor()
        {
            Control.SetBackgroundColor(Picker.BackgroundColor.ToAndroid());
        }

        private void SetBorderColor()
        {
            if (Picker.IsEnabled)
            {
                // Enabled pickers get a drawable filled with BackgroundColor and stroked with
                // BorderColor. BorderWidth is truncated to int, so 1.8 gives a 1-pixel stroke.
                using (var shape = new GradientDrawable())
                {
                    shape.SetColor((int)Picker.BackgroundColor.ToAndroid());
                    shape.SetStroke((int)Picker.BorderWidth, Picker.BorderColor.ToAndroid());
                    Control.Background = shape;
                }
            }
            else
            {
                // Disabled pickers get the plain background color with no border.
                Control.SetBackgroundColor(Picker.BackgroundColor.ToAndroid());
            }
        }
    }
}

/*
 * Adapts the Android multi-line editor behind an ExtendedEditor by drawing its background, corner
 * radius and border from element properties, keeping text colour in sync, and writing the native
 * line height back to the element. Full borders are stroked as part of the background drawable,
 * while partial borders are added by a helper after every measure-and-layout pass. A touch handler
 * keeps enclosing views from taking over gestures that began in the editor.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Common.UI.CustomControls;
using Common.UI.Droid.CustomControlRenderers;
using Common.UI.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedEditorRenderer : EditorRenderer
    {
        public ExtendedEditorRenderer(Context context) : base(context)
        {

        }

        private ExtendedEditor Editor => (ExtendedEditor)Element;

        public override void MeasureAndLayout(int p0, int p1, int p2, int p3, int p4, int p5)
        {
            base.MeasureAndLayout(p0, p1, p2, p3, p4, p5);
            // Runs after the base has measured and laid out the control, on every layout pass, so
            // partial borders are added again each time.
            ApplyPartialBorders();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                SetBackground();
                SetTextColor();
                UpdateLineHeight();
            }

            // The touch handler is detached when the element goes away and attached when a new one
            // arrives.
            if (e.NewElement == null)
            {
                Control.Touch -= OnTouch;
            }
            else
            {
                Control.Touch += OnTouch;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ExtendedEditor.DisabledBackgroundColorProperty.PropertyName ||
                e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName ||
                e.PropertyName == ExtendedEditor.CornerRadiusProperty.PropertyName ||
                e.PropertyName == ExtendedEditor.BorderColorProperty.PropertyName ||
                e.PropertyName == ExtendedEditor.BorderWidthProperty.PropertyName ||
                e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                SetBackground();
            else if (e.PropertyName == ExtendedEditor.TextColorProperty.PropertyName)
                SetTextColor();
            else if (e.PropertyName == Xamarin.Forms.Editor.FontSizeProperty.PropertyName)
                UpdateLineHeight();
        }

        protected void SetTextColor()
        {
            Control.SetTextColor(Editor.TextColor.ToAndroid());
        }

        protected void SetBackground()
        {
            using (var shape = new GradientDrawable())
            {
                // The disabled colour is used only when the editor is disabled and a disabled
                // colour is set; for example, disabled with no disabled colour still shows
                // BackgroundColor.
                shape.SetColor((Editor.IsEnabled || !Editor.DisabledBackgroundColor.HasValue
                                ? Editor.BackgroundColor
                                : Editor.DisabledBackgroundColor.Value).ToAndroid().ToArgb());

                // A radius of 0 leaves the drawable with square corners.
                if (Editor.CornerRadius != 0)
                    shape.SetCornerRadius((float)Editor.CornerRadius);

                if (Editor.BorderWidth != 0)
                {
                    // A full stroke is drawn only when no partial side is set; partial borders
                    // come from ApplyPartialBorders during layout instead.
                    if (!Editor.PartialBorderSide.HasValue)
                        shape.SetStroke((int)Editor.BorderWidth, Editor.BorderColor.ToAndroid());
                }

                Control.Background = shape;
            }
        }

        private void OnTouch(object sender, View.TouchEventArgs e)
        {
            // Masking strips the pointer-index bits, so every action except the initial press,
            // such as moves and releases, asks the parent not to intercept the ongoing gesture.
            if ((e.Event.Action & MotionEventActions.Mask) != MotionEventActions.Down)
            {
                Parent.RequestDisallowInterceptTouchEvent(true);
            }

            // Leaving the event unhandled lets the native editor still process the touch for caret
            // placement and its own scrolling.
            e.Handled = false;
        }

        private void ApplyPartialBorders()
        {
            if (Editor.PartialBorderSide.HasValue)
            {
                DrawableHelper.AddPartialBorders(Control,
                    (float)Editor.BorderWidth,
                    Editor.BorderColor.ToAndroid(),
                    Editor.PartialBorderSide.Value);
            }
        }

        private void UpdateLineHeight()
        {
            // The native line height, in pixels, is converted to dp and stored on the element; it
            // is recomputed when FontSize changes.
            Editor.LineHeight = DimensionHelper.PxToDp(Control.LineHeight);
        }
    }
}

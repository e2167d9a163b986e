/*
 * Adapts the Android native button behind an ExtendedButton: it sets text gravity and icon
 * placement, applies a custom disabled text colour, strips the ripple wrapper from the background,
 * and reports touch and long-press progress back to the element. The setup in OnElementChanged
 * wires touch and long-click handlers on the native control and applies the initial layout and
 * colours, and OnElementPropertyChanged re-runs only the helpers that a changed property affects.
 * The ExtendedButton accessor is null unless the element is an ExtendedButton.
 */
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Common.UI.CustomControls;
using Common.UI.Droid.CustomControlRenderers;
using Common.UI.Droid.Extensions;
using Common.UI.Droid.Helpers;
using Common.UI.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedButtonRenderer : ButtonRenderer
    {
        private static readonly int IconPadding = 5;

        public ExtendedButtonRenderer(Context context) : base(context)
        {

        }

        private ExtendedButton ExtendedButton => Element as ExtendedButton;

        protected override void Dispose(bool disposing)
        {
            // Only runs on managed disposal, before the base renderer tears down the element.
            if (disposing)
                Element?.ClearListFieldInvocations("properties");

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // Handlers are removed before new ones are added, so a reused native control never
            // carries two subscriptions when the element is swapped.
            if (e.OldElement != null)
            {
                Control.Touch -= OnTouch;
                Control.LongClick -= OnLongClick;
            }

            if (e.NewElement != null)
            {
                UpdateTitleAndImage();
                SetTextColor();
                SetBackgroundColor();
                
                Control.SetIncludeFontPadding(ExtendedButton.IncludeFontPadding);
                // Turns off Android's default upper-casing so the text shows exactly as the
                // element sets it.
                Control.SetAllCaps(false);
                Control.Touch += OnTouch;
                Control.LongClick += OnLongClick;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Enabling or disabling changes both the custom text colour choice and the background,
            // so both are reapplied together.
            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                SetTextColor();
                SetBackgroundColor();
            }
            else if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
                SetBackgroundColor();
            else if (e.PropertyName == Button.ImageProperty.PropertyName
                     || e.PropertyName == Button.TextProperty.PropertyName
                     || e.PropertyName == ExtendedButton.ShouldReverseSubviewsProperty.PropertyName)
                UpdateTitleAndImage();
        }

        private void UpdateTitleAndImage()
        {
            // The icon-and-text layout applies only when both are present; an image with empty
            // text falls through to the alignment-based gravity below.
            if (ExtendedButton.Image != null && !string.IsNullOrEmpty(ExtendedButton.Text))
            {
                Control.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                // The 5-unit gap is scaled by screen density, so at density 2.0 it becomes (int)(5
                // * 2.0) = 10 pixels between icon and text.
                Control.CompoundDrawablePadding = (int) (IconPadding * Resources.DisplayMetrics.Density);

                if (ExtendedButton.ShouldReverseSubviews)
                {
                    var possibleDrawables = Control.GetCompoundDrawables();
                    // Index 0 of the compound drawables is the left slot; moving it into the right
                    // slot puts the icon after the text, and nothing moves if no left drawable
                    // exists.
                    if (possibleDrawables.ElementAt(0) is Drawable drawable)
                        Control.SetCompoundDrawables(null, null, drawable, null);
                }
            }
            else
            {
                GravityFlags gravity = GravityFlags.CenterVertical;

                switch (ExtendedButton.HorizontalTextAlignment)
                {
                    // Start maps to Left, End to Right, and any other alignment centres the text
                    // horizontally; vertical centring is kept in every case.
                    case TextAlignment.Start:
                        gravity |= GravityFlags.Left;
                        break;
                    case TextAlignment.End:
                        gravity |= GravityFlags.Right;
                        break;
                    default:
                        gravity |= GravityFlags.CenterHorizontal;
                        break;
                }

                Control.Gravity = gravity;
            }
        }

        private void OnLongClick(object sender, View.LongClickEventArgs e)
        {
            // The state is reset to None before the command runs, so the long tap is not still
            // reported as Pressed while the command executes.
            ExtendedButton.LongTapState = LongTapState.None;
            ExtendedButton.LongTapCommand?.Execute(ExtendedButton.LongTapCommandParameter);
        }

        private void OnTouch(object sender, View.TouchEventArgs e)
        {
            // Up gives Ended, Cancel gives Cancelled, Down leaves the state unchanged, and every
            // other action, such as a move, sets Pressed.
            switch (e.Event.Action)
            {
                case MotionEventActions.Up:
                    ExtendedButton.LongTapState = LongTapState.Ended;
                    break;
                case MotionEventActions.Cancel:
                    ExtendedButton.LongTapState = LongTapState.Cancelled;
                    break;
                case MotionEventActions.Down:
                    break;
                default:
                    ExtendedButton.LongTapState = LongTapState.Pressed;
                    break;
            }

            // Leaving the event unhandled lets the native button still perform its normal click
            // and long-click detection.
            e.Handled = false;
        }

        private void SetTextColor()
        {
            // Without the custom flag the renderer leaves the text colour as the base renderer set
            // it.
            if (ExtendedButton.UseCustomDisableTextColor)
            {
                if (Element.IsEnabled)
                    Control.SetTextColor(Element.TextColor.ToAndroid());
                else
                    Control.SetTextColor(ExtendedButton.DisableTextColor.ToAndroid());
            }
        }

        private void SetBackgroundColor()
        {
            // When the background is a ripple with at least one layer, its first layer replaces
            // it, which removes the ripple effect; any other background is left as it is.
            if (Control.Background is RippleDrawable rippleDrawable)
            {
                Drawable backGround = rippleDrawable.NumberOfLayers > 0 ? rippleDrawable.GetDrawable(0) : null;
                if (backGround != null)
                    Control.SetBackground(backGround);
            }
        }
    }
}

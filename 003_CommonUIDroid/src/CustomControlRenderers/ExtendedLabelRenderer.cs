/*
 * Renders an ExtendedLabel with a row limit, an optional underline and, for clickable labels, a
 * pressed text color. These settings are applied when the element is attached; afterwards only
 * MaxRowCount and Text changes are handled.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedLabelRenderer : LabelRenderer
    {
        #region Properties

        private ExtendedLabel ExtendedLabel => Element as ExtendedLabel;

        #endregion Properties

        #region Constructors

        public ExtendedLabelRenderer(Context context) : base(context)
        {
        }

        #endregion Constructors

        #region Overrides of LabelRenderer

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            SetMaxLines();

            if (ExtendedLabel.Underlined)
            {
                // Underlining is a paint flag on the text view and is set only at creation.
                Control.PaintFlags |= PaintFlags.UnderlineText;
            }

            // Clickable labels get a color state list: light blue while pressed and enabled,
            // otherwise the label color.
            if (ExtendedLabel.Clickable)
            {
                int[] enableState = {Android.Resource.Attribute.StateEnabled};
                int[] pressedState = {Android.Resource.Attribute.StatePressed, Android.Resource.Attribute.StateEnabled};
                int[] disableState = {-Android.Resource.Attribute.StateEnabled};

                Android.Graphics.Color labelColor =
                    ((Xamarin.Forms.Label) ExtendedLabel).TextColor.ToAndroid();

                // A fully transparent color, as when no TextColor is set, would hide the text, so
                // black is used for the enabled and disabled states.
                if (labelColor.A == 0)
                    labelColor = Android.Graphics.Color.Black;

                // The pressed state is listed first because the first matching state wins; with
                // enabled first, a pressed label would keep its normal color.
                Control.SetTextColor(new ColorStateList(new[] {pressedState, enableState, disableState},
                    new int[]
                    {
                        Android.Graphics.Color.LightBlue,
                        labelColor,
                        labelColor
                    }));
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ExtendedLabel.MaxRowCountProperty.PropertyName)
                SetMaxLines();

            if (e.PropertyName == Xamarin.Forms.Label.TextProperty.PropertyName &&
                ((Xamarin.Forms.Label) ExtendedLabel).LineBreakMode == LineBreakMode.TailTruncation &&
                ExtendedLabel.MaxRowsCount == 1)
            {
                // For a single-row, tail-truncated label each space becomes a no-break space
                // (U+00A0), so the text view finds no break point at spaces; this runs only on
                // Text changes after creation.
                Control.Text = ((Xamarin.Forms.Label) ExtendedLabel).Text?.Replace(" ", "\u00A0");
            }
        }

        #endregion Overrides of LabelRenderer

        #region Private methods

        /// <summary>
        /// Limits the rows and switches to single-line mode when the limit is 1; it does nothing
        /// before both the control and the element exist.
        /// </summary>
        private void SetMaxLines()
        {
            if (Control != null && ExtendedLabel != null)
            {
                Control.SetMaxLines(ExtendedLabel.MaxRowsCount);
                Control.SetSingleLine(ExtendedLabel.MaxRowsCount == 1);
            }
        }

        #endregion Private methods
    }
}

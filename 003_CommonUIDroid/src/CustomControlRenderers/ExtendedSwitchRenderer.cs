/*
 * Renders an ExtendedSwitch without on and off labels and tints its thumb and track by state:
 * OnTintColor when toggled, the app gray text color when not. The tint is applied when the element
 * is attached and again on every IsToggled change.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Common.Resources;
using Common.UI.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedSwitchRenderer : SwitchRenderer
    {
        #region Properties

        private ExtendedSwitch ExtendedSwitch => Element as ExtendedSwitch;

        #endregion Properties

        #region Constructors

        public ExtendedSwitchRenderer(Context context) : base(context)
        {
        }

        #endregion Constructors

        #region Overrides of SwitchRenderer

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // Labels and tint are set only when the element is an ExtendedSwitch.
            if (ExtendedSwitch != null)
            {
                Control.TextOn = string.Empty;
                Control.TextOff = string.Empty;
                SetTintColor();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Switch.IsToggledProperty.PropertyName)
                SetTintColor();
        }

        #endregion Overrides of SwitchRenderer

        #region Private methods

        private void SetTintColor()
        {
            int color = ExtendedSwitch.IsToggled ? ExtendedSwitch.OnTintColor.ToAndroid() : AppResources.Colors.GrayText.ToAndroid();

            // Both filters paint the tint color inside each drawable's own shape.
            Control.ThumbDrawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
            Control.TrackDrawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
        }

        #endregion Private methods
    }
}

/*
 * Renders an ExtendedFrame with a rounded background shape when CustomCorners is set, and rebuilds
 * it when the element is attached and whenever BackgroundColor changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Common.UI.CustomControls;
using Common.UI.Droid.Helpers;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedFrameRenderer : FrameRenderer
    {
        #region Constructor

        public ExtendedFrameRenderer(Context context) : base(context)
        {
        }

        #endregion Constructor

        #region Private properties

        private ExtendedFrame Frame => Element as ExtendedFrame;

        #endregion Private properties

        #region Overrides of FrameRenderer

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            base.OnElementChanged(e);
            SetBackgroundDrawable();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only a background color change triggers a rebuild; a change to CustomCorners alone
            // is not redrawn here.
            if (e.PropertyName == Xamarin.Forms.VisualElement.BackgroundColorProperty.PropertyName)
                SetBackgroundDrawable();
        }

        #endregion Overrides of FrameRenderer

        #region Private methods

        /// <summary>
        /// Converts the corner radius from dp to pixels, rounds the corners selected by viewCorner
        /// through ApplyCustomCorners and fills the shape with the background color; with no
        /// CustomCorners the background is left as the base renderer set it.
        /// </summary>
        private void SetBackgroundDrawable()
        {
            if (Frame.CustomCorners != null)
            {
                using (var bgd = new GradientDrawable())
                {
                    var corner = Frame.CustomCorners.Value;
                    bgd.ApplyCustomCorners(corner.viewCorner, DimensionHelper.DpToPx((int)corner.radius, Context));
                    bgd.SetColor((int)Frame.BackgroundColor.ToAndroid());
                    Background = bgd;
                }
            }
        }

        #endregion Private methods
    }
}

/*
 * Paints a GradientPage's background as a top-to-bottom linear gradient built from its
 * GradientColors list. The gradient is applied when the page is attached and again whenever that
 * property changes. A null list clears the background.
 */
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Common.UI.Droid.CustomControlRenderers;
using Common.UI.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GradientPage), typeof(GradientPageRenderer))]

namespace Common.UI.Droid.CustomControlRenderers
{
    /// <summary>
    /// GradientPage renderer.
    /// </summary>
    public class GradientPageRenderer : PageRenderer
    {
        protected GradientPage Page => Element as GradientPage;
        protected Activity Activity => Context as Activity;

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientPageRenderer" /> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public GradientPageRenderer(Context context) : base(context) {}

        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                SetGradientColors();
            }
        }

        /// <inheritdoc />
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == GradientPage.GradientColorsProperty.PropertyName)
            {
                SetGradientColors();
            }
        }

        private void SetGradientColors()
        {
            if (Page.GradientColors != null)
            {
                // Each Forms color becomes a packed ARGB int in list order, so the first color is
                // at the top and the last at the bottom. For example, two colors give a single
                // blend from top to bottom.
                var colors = Page.GradientColors.Select(color => color.ToAndroid().ToArgb()).ToArray();
                using (var gradient = new GradientDrawable(GradientDrawable.Orientation.TopBottom, colors))
                {
                    // A corner radius of 0 keeps square edges over the whole page.
                    gradient.SetCornerRadius(0);
                    Background = gradient;
                }
            }
            else
            {
                // A null list removes any earlier gradient rather than leaving it in place.
                Background = null;
            }
        }
    }
}

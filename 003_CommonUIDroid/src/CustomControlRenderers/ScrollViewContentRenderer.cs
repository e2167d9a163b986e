/*
 * Gives a ScrollViewContent layout a fixed height that fills the longer screen side minus a status
 * bar allowance and an offset, and centres it vertically.
 */
using Common.UI.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
namespace Common.UI.Droid.CustomControlRenderers
{
    public class ScrollViewContentRenderer : ViewRenderer
    {
        #region Constants
        const double StatusBarHeightDp = 25d;
        #endregion
        #region Private fields
        /// <summary>
        /// Tells the first Dispose entry apart from the nested one that the base call triggers.
        /// </summary>
        bool disposeLaunched;
        #endregion
        #region Constructor
        public ScrollViewContentRenderer(Android.Content.Context context) : base(context) { }
        #endregion
        #region Overrides methods
        protected override void Dispose(bool disposing)
        {
            if (!disposeLaunched)
            {
                // This call Dispose(false) and call again Dispose(true)
                disposeLaunched = true;
                base.Dispose();
            }
            else
                // Deliberately dispose managed resources.
                base.Dispose(true);
        }
        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            // Element must be a StackLayout (and, for GetAreaHeight, a ScrollViewContent) or the
            // cast throws; the options are set before base so they apply from the start.
            StackLayout layout = (StackLayout)Element;
            layout.VerticalOptions = LayoutOptions.Center;
            layout.HeightRequest = GetAreaHeight();
            base.OnElementChanged(e);
        }
        #endregion
        #region Private Helpers
        double GetAreaHeight()
        {
            // Example: 1080x1920 px at density 3 gives 640 dp; with an OffsetHeightDp of 100 the
            // content is 640 - 25 - 100 = 515 dp.
            var height = Resources.DisplayMetrics.HeightPixels > Resources.DisplayMetrics.WidthPixels ? Resources.DisplayMetrics.HeightPixels : Resources.DisplayMetrics.WidthPixels;
            var heightDp = ConvertPixelsToDp(height);
            var contentHeight = heightDp - StatusBarHeightDp - (Element as ScrollViewContent).OffsetHeightDp;
            return contentHeight;
        }
        double ConvertPixelsToDp(float pixelValue) => pixelValue / Resources.DisplayMetrics.Density;
        #endregion
    }
}

/*
 * A full-screen FrameLayout overlay that swallows taps while shown; its Layout measures the
 * children to the given bounds before placing them.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
namespace Common.UI.Droid.CustomControlRenderers.Views
{
    public class ActivityView : FrameLayout
    {
        #region Constructor
        public ActivityView(Context context) : base(context)
        {
            Initialize();
        }
        public ActivityView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }
        public ActivityView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }
        #endregion
        #region Override methods
        /// <summary>
        /// Declared with new, not override, so only calls made through an ActivityView reference,
        /// as the carousel renderer makes, reach this version.
        /// </summary>
        public new void Layout(int l, int t, int r, int b)
        {
            // Sizes are passed as exact measure specs so children fill the overlay bounds.
            base.Measure(MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly),
                MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly));
            base.Layout(l, t, r, b);
        }
        protected override void Dispose(bool disposing)
        {
            Click -= EmptyHandler;
            base.Dispose(disposing);
        }
        #endregion
        #region Helpers
        void Initialize()
        {
            // Intercepts all touch to avoid overlapping with underlying pager view
            Click += EmptyHandler;
        }
        /// <summary>
        /// An empty body is enough: subscribing to Click makes the view clickable, so taps end
        /// here.
        /// </summary>
        void EmptyHandler(object sender, System.EventArgs e) { }
        #endregion
    }
}

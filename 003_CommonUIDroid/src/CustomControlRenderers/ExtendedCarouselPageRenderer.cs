/*
 * Extends the Xamarin.Forms Android carousel renderer with two overlays drawn above the pager that
 * the base renderer creates: a circle page indicator and an inflated loading view.
 * OnElementChanged finds that pager, builds both overlays and applies the element's initial
 * settings. OnElementPropertyChanged then sends each changed page property to one helper.
 * Positions are recomputed in LayoutPageControls on every layout pass and whenever a size,
 * padding, alignment or loading property changes. The indicator is bound to the pager on attach,
 * and Dispose removes and releases both overlays.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Common.UI.Droid.CustomControlRenderers.Views;
using Common.UI.Pages;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedCarouselPageRenderer : CarouselPageRenderer
    {
        #region Properties
        /// <summary>
        /// Null when the context is not an Activity.
        /// </summary>
        protected Activity Activity => Context as Activity;
        protected CirclePageIndicator CirclePageIndicator { get; private set; }
        protected ViewPager ViewPager { get; private set; }
        protected ActivityView ActivityView { get; private set; }
        /// <summary>
        /// Hides the base Element with a typed view of it; this is null when the page is not an
        /// ExtendedCarouselPage.
        /// </summary>
        ExtendedCarouselPage Element => base.Element as ExtendedCarouselPage;
        #endregion
        #region Constructor
        public ExtendedCarouselPageRenderer(Context context) : base(context) { }
        #endregion
        #region Override methods
        protected override void OnElementChanged(ElementChangedEventArgs<CarouselPage> e)
        {
            base.OnElementChanged(e);
            // Reset first so a renderer reused for a new element keeps no stale pager; the loop
            // stops at the first ViewPager child it finds.
            ViewPager = null;
            // Find ViewPager previously setted in CarouselPageRenderer
            for (int i = 0; i < ViewGroup.ChildCount; i++)
            {
                ViewPager = ViewGroup.GetChildAt(i) as ViewPager;
                if (ViewPager != null)
                {
                    break;
                }
            }
            // Without a pager, neither the indicator nor the loading view is created, and the
            // method stops here.
            if (ViewPager == null)
            {
                return;
            }
            // Circle Indicator
            CirclePageIndicator = new CirclePageIndicator(Context);
            CirclePageIndicator.SetPadding(5, 5, 5, 5);
            // Radius is in pixels: 5 dp times the density, e.g. 10 px at density 2.
            CirclePageIndicator.Radius = 5 * Resources.DisplayMetrics.Density;
            CirclePageIndicator.MaximumVisibleItem = Element.PagerMaximumVisibleItems;
            // These helpers write into CirclePageIndicator, so they must run after it is created
            // above.
            SetViewPagerVisibility();
            SetPageIndicatorTintColor();
            SetCurrentPageIndicatorTintColor();
            // Activity View
            LayoutInflater inflater = Context.GetSystemService("layout_inflater") as LayoutInflater;
            // The cast requires the root of the activity_indicator layout to be an ActivityView;
            // otherwise it throws InvalidCastException.
            ActivityView = (ActivityView)inflater.Inflate(Resource.Layout.activity_indicator, null);
            // Ordering
            CirclePageIndicator.BringToFront();
            ActivityView.BringToFront();
            // Both are added after the base renderer's pager, so they draw over it, and the
            // loading view is added last so it sits on top.
            AddView(CirclePageIndicator);
            AddView(ActivityView);
            inflater.Dispose();
            inflater = null;
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Each branch returns after handling one property, so a property name reaches at most
            // one helper.
            if (e.PropertyName == ExtendedCarouselPage.IsPagerVisibleProperty.PropertyName)
            {
                SetViewPagerVisibility();
                return;
            }
            if (e.PropertyName == ExtendedCarouselPage.PagerItemColorProperty.PropertyName)
            {
                SetPageIndicatorTintColor();
                return;
            }
            if (e.PropertyName == ExtendedCarouselPage.SelectedPagerItemColorProperty.PropertyName)
            {
                SetCurrentPageIndicatorTintColor();
                return;
            }
            if (e.PropertyName == ExtendedCarouselPage.IsLoadingProperty.PropertyName)
            {
                // The loading view is laid out only while IsLoading is true, so layout is redone
                // here to give it bounds when it appears.
                SetLoadingProdress(Element.IsLoading);
                LayoutPageControls();
                return;
            }
            if (e.PropertyName == ExtendedCarouselPage.PagerMaximumVisibleItemsProperty.PropertyName)
            {
                CirclePageIndicator.MaximumVisibleItem = Element.PagerMaximumVisibleItems;
                return;
            }
            // Every size, padding and alignment change leads to a full reposition of the
            // indicator.
            if (e.PropertyName == ExtendedCarouselPage.HeaderHeightProperty.PropertyName
                || e.PropertyName == ExtendedCarouselPage.FooterHeightProperty.PropertyName
                || e.PropertyName == ExtendedCarouselPage.PaggerHeightProperty.PropertyName
                || e.PropertyName == ExtendedCarouselPage.PagerPaddingProperty.PropertyName
                || e.PropertyName == ExtendedCarouselPage.PagerXAlignProperty.PropertyName
                || e.PropertyName == ExtendedCarouselPage.PagerYAlignProperty.PropertyName)
            {
                LayoutPageControls();
            }
        }
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // The indicator is bound to the pager on each attach, once the pager is in the window.
            CirclePageIndicator.SetViewPager(ViewPager);
            if (Element.GradientColors != null)
            {
                // Each Forms color becomes an ARGB int; the gradient runs from the first color at
                // the top to the last at the bottom.
                var colors = Element.GradientColors.Select(color => { return color.ToAndroid().ToArgb(); }).ToArray();
                using (var gradientDrawable = new GradientDrawable(GradientDrawable.Orientation.TopBottom, colors))
                {
                    // A zero radius keeps the corners square.
                    gradientDrawable.SetCornerRadius(0f);
                    Background = gradientDrawable;
                }
            }
            else
                Background = null;
        }
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // Overlays are placed after the base lays out the pager, because their positions use
            // the measured size of ViewGroup.
            LayoutPageControls();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each member is null-checked and set to null after release, so a second Dispose
                // call skips it.
                if (ViewPager != null)
                {
                    // Removes every page-change listener registered on the pager before the
                    // reference is dropped.
                    ViewPager.ClearOnPageChangeListeners();
                    ViewPager = null;
                }
                if (CirclePageIndicator != null)
                {
                    RemoveView(CirclePageIndicator);
                    CirclePageIndicator.Dispose();
                    CirclePageIndicator = null;
                }
                if (ActivityView != null)
                {
                    RemoveView(ActivityView);
                    ActivityView.Dispose();
                    ActivityView = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Others methods
        protected virtual void LayoutPageControls()
        {
            // Worked example: measured width 1080, left and right PagerPadding of 20, PaggerHeight
            // 10 and density 3 give a strip 1040 wide and 30 high; the X and Y helpers then pick
            // its top-left corner.
            float Density = Resources.DisplayMetrics.Density;
            double width = ViewGroup.MeasuredWidth - Element.PagerPadding.Left - Element.PagerPadding.Right;
            double height = Element.PaggerHeight * Density;
            double locX = GetPaggerXCoordinate(width);
            double locY = GetPaggerYCoordinate(height);
            // The right and bottom edges are the start coordinates plus the strip size, truncated
            // to int.
            CirclePageIndicator.Layout((int)locX, (int)locY, (int)((width) + locX), (int)(height + locY));
            if (Element.IsLoading)
            {
                // While loading, the overlay covers the whole display in pixels, not just this
                // view.
                ActivityView.Layout(0, 0, Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels);
            }
        }
        /// <summary>
        /// Besides returning X, this sets the indicator's Centered flag, so calling it also changes
        /// how the dots are drawn inside the strip.
        /// </summary>
        protected double GetPaggerXCoordinate(double width)
        {
            double locX = 0;
            switch (Element.PagerXAlign)
            {
                case Xamarin.Forms.TextAlignment.Center:
                    // Width equals the measured width only when both horizontal paddings are zero;
                    // otherwise the strip starts at the left padding and the dots are centred
                    // within it.
                    if (ViewGroup.MeasuredWidth != width)
                    {
                        locX = Element.PagerPadding.Left;
                    }
                    CirclePageIndicator.Centered = true;
                    break;
                case Xamarin.Forms.TextAlignment.End:
                    // With the width from LayoutPageControls this is 1080 - 1040 - 20 = 20, the
                    // left padding.
                    locX = ViewGroup.MeasuredWidth - width - Element.PagerPadding.Right;
                    CirclePageIndicator.Centered = false;
                    break;
                case Xamarin.Forms.TextAlignment.Start:
                    locX = Element.PagerPadding.Left;
                    CirclePageIndicator.Centered = false;
                    break;
            }
            return locX;
        }
        /// <summary>
        /// paggerHeight arrives in pixels, already scaled by density.
        /// </summary>
        protected double GetPaggerYCoordinate(double paggerHeight)
        {
            double locY = 0;
            switch (Element.PagerYAlign)
            {
                case Xamarin.Forms.TextAlignment.Center:
                    // Example: a measured height of 1920 and a 30 px strip give 945.
                    locY = ((ViewGroup.MeasuredHeight - paggerHeight) / 2);
                    break;
                case Xamarin.Forms.TextAlignment.End:
                    // Bottom padding is scaled by density: 1920 - 10*3 - 30 = 1860.
                    locY = ViewGroup.MeasuredHeight - (Element.PagerPadding.Bottom * Resources.DisplayMetrics.Density) - paggerHeight;
                    break;
                case Xamarin.Forms.TextAlignment.Start:
                    // Top padding is used as given, without density scaling.
                    locY = Element.PagerPadding.Top;
                    break;
            }
            return locY;
        }
        void SetViewPagerVisibility()
        {
            // Gone removes the indicator from layout rather than only hiding it.
            CirclePageIndicator.Visibility = Element.IsPagerVisible ? ViewStates.Visible : ViewStates.Gone;
        }
        void SetCurrentPageIndicatorTintColor()
        {
            // The selected color goes to PageColor; Color.Default falls back to white.
            CirclePageIndicator.PageColor = Element.SelectedPagerItemColor != Color.Default ? Element.SelectedPagerItemColor.ToAndroid() : Android.Graphics.Color.White;
        }
        void SetPageIndicatorTintColor()
        {
            // The item color goes to FillColor; Color.Default falls back to transparent.
            CirclePageIndicator.FillColor = Element.PagerItemColor != Color.Default ? Element.PagerItemColor.ToAndroid() : Android.Graphics.Color.Transparent;
        }
        void SetLoadingProdress(bool isLoading)
        {
            // progressBar1 must exist in the inflated layout.
            ActivityView.FindViewById<ProgressBar>(Resource.Id.progressBar1).Activated = isLoading;
            // Both the progress bar's Activated flag and the overlay's visibility follow
            // isLoading.
            ActivityView.Visibility = isLoading ? ViewStates.Visible : ViewStates.Invisible;
        }
        #endregion
    }
}

/*
 * Renders BaseExtendedMasterDetailPage with two changes to the drawer. A touch released while the
 * start drawer is open closes that drawer and is consumed. A SideMenuWidth value on the page sets
 * the width of the renderer's second child.
 */
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;
using Common.UI.Droid.CustomControlRenderers;
using Common.UI.Droid.Helpers;
using Common.UI.Pages.Master;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(BaseExtendedMasterDetailPage), typeof(BaseExtendedMasterDetailPageRenderer))]

namespace Common.UI.Droid.CustomControlRenderers
{
    /// <summary>
    /// BaseExtended Master-Detail Page Renderer.
    /// </summary>
    public class BaseExtendedMasterDetailPageRenderer : MasterDetailPageRenderer
    {
        public BaseExtendedMasterDetailPageRenderer(Context context) : base(context) { }

        /// <inheritdoc />
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Only the Up action closes the drawer, so the earlier events of the gesture still
            // reach the base handler until the finger lifts.
            if (IsDrawerOpen(GravityCompat.Start) && e.Action == MotionEventActions.Up)
            {
                CloseDrawer(GravityCompat.Start);
                return true;
            }

            return base.OnTouchEvent(e);
        }

        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            if (newElement is BaseExtendedMasterDetailPage extendedMasterDetailPage)
            {
                // The width is set only when the renderer already has exactly two children, and
                // before the base call runs. GetChildAt(1) is the second of those children.
                if (extendedMasterDetailPage.SideMenuWidth.HasValue && ChildCount == 2)
                {
                    var leftMenuView = GetChildAt(1);
                    leftMenuView.LayoutParameters.Width =
                        DimensionHelper.DpToPx((float)extendedMasterDetailPage.SideMenuWidth.Value);
                }
            }

            base.OnElementChanged(oldElement, newElement);
        }
    }
}

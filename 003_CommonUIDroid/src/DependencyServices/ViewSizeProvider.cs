/*
 * Measures Xamarin.Forms views and text on Android in device-independent units. GetViewRectangle
 * takes the on-screen pixel position of the view's native renderer view, converts it to dp, and
 * pairs it with the Forms Width and Height. GetTextWidth builds a paint from the element's font
 * and converts the measured pixel width to dp.
 */
using Android.Graphics;
using Android.Text;
using Common.Infrastructure.Interfaces;
using Common.UI.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using View = Xamarin.Forms.View;

namespace Common.UI.Droid.DependencyServices
{
    internal class ViewSizeProvider : IViewSizeProvider
    {
        public Rectangle GetViewRectangle(View view)
        {
            var nativeView = Platform.GetRenderer(view)?.View;
            // A view that has no renderer yet gets Rectangle.Zero.
            if (nativeView != null)
            {
                int[] screenPosition = new int[2];
                nativeView.GetLocationOnScreen(screenPosition);
                var x = DimensionHelper.PxToDp(screenPosition[0]);
                var y = DimensionHelper.PxToDp(screenPosition[1]);
                return new Rectangle(x, y, view.Width, view.Height);
            }
        
            return Rectangle.Zero;
        }

        public float GetTextWidth(IFontElement fontElement, string text)
        {
            using (Paint paint = CreatePaint(fontElement))
            {
                // The cast truncates fractional pixels before the dp conversion.
                return DimensionHelper.PxToDp((int)paint.MeasureText(text));
            }
        }

        private Paint CreatePaint(IFontElement fontElement)
        {
            Font font = Font.OfSize(fontElement.FontFamily, fontElement.FontSize).WithAttributes(fontElement.FontAttributes);
            Typeface typeface = font.ToTypeface();
            
            // The text size goes from sp to px, so the measurement matches the scaled on-screen
            // text.
            var paint = new TextPaint
            {
                TextSize = DimensionHelper.SpToPx((float)fontElement.FontSize),
                AntiAlias = true
            };
            paint.SetTypeface(typeface);
            return paint;
        }
    }
}

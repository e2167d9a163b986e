/*
 * Sizes the drag shadow to the whole dragged row and anchors it at the last touch X recorded by
 * DraggableCellRenderer, at the row's vertical middle. A half-transparent white wash is drawn over
 * it.
 */
using Android.Graphics;
using Android.Views;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class DragShadowBuilder : View.DragShadowBuilder
	{
		public DragShadowBuilder(View view) : base(view)
		{
		}

		public override void OnProvideShadowMetrics(Point outShadowSize, Point outShadowTouchPoint)
		{
			var width = View.Width;
			var height = View.Height;

			outShadowSize.Set(width, height);
			// For a 300 by 80 row touched at x 120, the finger holds point (120, 40) of the
			// shadow.
			outShadowTouchPoint.Set((int)DraggableCellRenderer.LastTouchX, height / 2);
		}

		public override void OnDrawShadow(Canvas canvas)
		{
			//lighten the drag shadow
			base.OnDrawShadow(canvas);
			canvas.DrawColor(Color.Argb(128, 255, 255, 255));
		}
	}
}

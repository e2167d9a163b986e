/*
 * Android drawing helpers that round only selected corners of a GradientDrawable and lay borders
 * on chosen sides of a view over its current background. Corners and sides are picked with the
 * flag enums ViewCorner and Side, tested with HasFlag. Border drawing uses the view's current
 * Width and Height, so a view that has not been laid out yet, which reports 0 by 0, gets an empty
 * border.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Common.UI.Enums;
using Size = System.Drawing.Size;

namespace Common.UI.Droid.Helpers
{
	public static class DrawableHelper
	{
		public static void ApplyCustomCorners(this GradientDrawable drawable, ViewCorner corners, float radius)
		{
			// SetCornerRadii takes an x and a y radius for each corner, in the order top-left,
			// top-right, bottom-right, bottom-left. That is why each flag is looked up twice.
			drawable.SetCornerRadii(new float[] {
				GetCornerRadius(corners, ViewCorner.TOP_LEFT, radius),
				GetCornerRadius(corners, ViewCorner.TOP_LEFT, radius),
				GetCornerRadius(corners, ViewCorner.TOP_RIGHT, radius),
				GetCornerRadius(corners, ViewCorner.TOP_RIGHT, radius),
				GetCornerRadius(corners, ViewCorner.BOTTOM_RIGHT, radius),
				GetCornerRadius(corners, ViewCorner.BOTTOM_RIGHT, radius),
				GetCornerRadius(corners, ViewCorner.BOTTOM_LEFT, radius),
				GetCornerRadius(corners, ViewCorner.BOTTOM_LEFT, radius)
			});
		}

		public static void AddPartialBorders(this View view, float width, Color color, Side side)
		{
			var size = new Size(view.Width, view.Height);
			using (var partialBorders = GetCustomBordersDrawable(size, width, color, side))
			{
				// If the background is already a LayerDrawable, its first layer is used as the
				// base, so a repeated call replaces the earlier borders instead of stacking on
				// them.
				Drawable currentBackground =
				view.Background is LayerDrawable layer
					? layer.GetDrawable(0)
					: view.Background;

				try
				{
					using (var combined = new LayerDrawable(new Drawable[] { currentBackground, partialBorders }))
					{
						view.Background = combined;
					}
				}
				finally
				{
					currentBackground?.Dispose();
				}
			}
		}

		static Drawable GetCustomBordersDrawable(Size size, float width, Color color, Side side)
		{
			Path mypath = new Path();

			if (side.HasFlag(Side.TOP))
			{
				mypath.AddRect(0, 0, size.Width, width, Path.Direction.Cw);
			}

			if (side.HasFlag(Side.RIGHT))
			{
				// Each side is a filled rectangle of the given thickness inside the bounds. For a
				// 100 by 40 view with width 2, RIGHT covers x 98 to 100 and y 0 to 40.
				mypath.AddRect(size.Width - width, 0, size.Width, size.Height, Path.Direction.Cw);
			}

			if (side.HasFlag(Side.BOTTOM))
			{
				mypath.AddRect(0, size.Height - width, size.Width, size.Height, Path.Direction.Cw);
			}

			if (side.HasFlag(Side.LEFT))
			{
				mypath.AddRect(0, 0, width, size.Height, Path.Direction.Cw);
			}

			// The view size is given to PathShape as its standard size, so the path scales with
			// the drawable's bounds.
			var drawable = new ShapeDrawable(new PathShape(mypath, size.Width, size.Height))
			{
				Paint =
				{
					Color = color,
					StrokeWidth = width
				}
			};

			return drawable;
		}

		static float GetCornerRadius(ViewCorner allCorners, ViewCorner forWhich, float radius)
		{
			// A corner missing from the flags gets radius 0, which leaves it square.
			if (!allCorners.HasFlag(forWhich))
			{
				return 0;
			}

			return radius;
		}
	}
}

/*
 * Converts between dp, sp and pixels using a context's display metrics, with single-argument
 * overloads that use the application context. Each two-argument overload throws
 * ArgumentNullException for a null context.
 */
using System;
using Android.Content;
using Android.Util;

namespace Common.UI.Droid.Helpers
{
	public static class DimensionHelper
	{
		public static int DpToPx(float dp)
		{
			return DpToPx(dp, global::Android.App.Application.Context);
		}

		public static int DpToPx(float dp, Context context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			var raw = TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, context.Resources.DisplayMetrics);
			// Convert.ToInt32 rounds to the nearest whole number, with ties going to even. At
			// density 1, 1.5 dp gives 2 and 2.5 dp also gives 2.
			return Convert.ToInt32(raw);
		}

		public static float PxToDp(int px)
		{
			return PxToDp(px, global::Android.App.Application.Context);
		}

		public static float PxToDp(int px, Context context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			// No rounding is applied here; 45 px at density 3 is 15 dp.
			return px / context.Resources.DisplayMetrics.Density;
		}

		public static float SpToPx(float sp)
		{
			return SpToPx(sp, global::Android.App.Application.Context);
		}

		public static float SpToPx(float sp, Context context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			var raw = TypedValue.ApplyDimension(ComplexUnitType.Sp, sp, context.Resources.DisplayMetrics);
			// The sp result stays a float and includes the user's font scale through the display
			// metrics.
			return raw;
		}
	}
}

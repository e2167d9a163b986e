/*
 * Returns the shorter of a layout's current width and height; equal sides return the width.
 */
using Xamarin.Forms;

namespace Common.UI.Extensions
{
	public static class LayoutExtensions
	{
		public static double LengthOfMinSide(this Layout<View> layout)
		{
			return layout.Width > layout.Height ? layout.Height : layout.Width;
		}
	}
}

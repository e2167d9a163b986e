/*
 * Removes views from a RelativeLayout, clearing a child's bounds constraint before detaching it.
 * The params and no-argument overloads forward to a RemoveChildren overload that takes a sequence
 * of views.
 */
using System.Linq;
using Xamarin.Forms;

namespace Common.UI.Extensions
{
	public static partial class RelativeLayoutExtension
	{
		public static void RemoveChild(this RelativeLayout layout, View child)
		{
			// Views that are not in the layout are ignored, so removing one twice does nothing.
			if (layout.Children.Contains(child))
			{
				RelativeLayout.SetBoundsConstraint(child, null);
				layout.Children.Remove(child);
			}
		}

		public static void RemoveChildren(this RelativeLayout layout, params View[] children)
		{
			RemoveChildren(layout, (System.Collections.Generic.IEnumerable<View>)children);
		}

		public static void RemoveChildren(this RelativeLayout layout)
		{
			RemoveChildren(layout, layout.Children);
		}
	}
}

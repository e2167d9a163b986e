using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Common.UI.Extensions
{
	public static partial class RelativeLayoutExtension
	{
		public static void RemoveChildren(this RelativeLayout layout, IEnumerable<View> children)
		{
			// A copy is walked, because children may be the layout's own Children collection.
			foreach (var child in children.ToList())
			{
				layout.RemoveChild(child);
			}
		}
	}
}

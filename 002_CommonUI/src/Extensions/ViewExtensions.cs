/*
 * Computes a view's position relative to the page by adding each ancestor's X, Y and translation
 * to the view's own X and Y. The walk stops at a non-visual parent or at the BaseApp.
 */
using Xamarin.Forms;

namespace Common.UI.Extensions
{
	public static class ViewExtensions
	{
		public static Point PagePosition(this VisualElement view)
		{
			double x = view.X;
			double y = view.Y;

			if (view.Parent != null && view.Parent.GetType() != typeof(BaseApp))
			{
				var parentView = view.Parent as VisualElement;

				while (parentView != null)
				{
					// Only ancestors' translations are added; the view's own translation is not
					// counted.
					x += parentView.X + parentView.TranslationX;
					y += parentView.Y + parentView.TranslationY;
					if (parentView.Parent != null && parentView.Parent.GetType() != typeof(BaseApp))
					{
						parentView = parentView.Parent as VisualElement;
					}
					else
					{
						parentView = null;
					}
				}
			}

			return new Point(x, y);
		}
	}
}

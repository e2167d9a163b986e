// Stands in for Common.UI.Droid.DependencyServices.ViewSizeProvider (003_CommonUIDroid), which reads
// a view's place on the screen from its Android view and measures text with Android's Paint: here
// the place is summed from the Forms layout of the view and its parents (a view not on a shown
// page has no place: Rectangle.Zero), and text is measured by TextMeasure.
using Common.Infrastructure.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.StandIns
{
	public class ViewSizeProvider : IViewSizeProvider
	{
		public Rectangle GetViewRectangle(View view)
		{
			if (!view.IsPlatformEnabled)
				return Rectangle.Zero;
			double x = 0, y = 0;
			for (Element element = view; element is VisualElement visual; element = element.Parent)
			{
				x += visual.X + visual.TranslationX;
				y += visual.Y + visual.TranslationY;
			}
			return new Rectangle(x, y, view.Width, view.Height);
		}

		public float GetTextWidth(IFontElement fontElement, string text)
		{
			return (float)TextMeasure.Width(text, fontElement.FontSize, fontElement.FontAttributes, fontElement.FontFamily);
		}
	}
}

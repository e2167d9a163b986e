/*
 * Draws a thin horizontal line as a box inside padded content. The default constructor uses the
 * default color, and that constructor uses the default height. A default color argument is swapped
 * for the resource color. The left padding indents the line.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using static Common.Resources.AppResources;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
	public class SeparatorView : ContentView
	{
		public static double DefaultHeight => DeviceExtensions.OnDevice(0.5f, 1);
		public static Color DefaultColor => AppResources.Colors.ListViewSeparatorBackground;

		public SeparatorView() : this(DefaultColor)
		{
		}

		public SeparatorView(Color color) : this(DefaultHeight, color)
		{
		}

		public SeparatorView(double height, Color color = default(Color), double leftPadding = 0)
		{
			Content = new BoxView()
			{
				BackgroundColor = color == default(Color) ? DefaultColor : color
			};

			HorizontalOptions = LayoutOptions.FillAndExpand;
			HeightRequest = height;
			Padding = new Thickness(leftPadding, 0, 0, 0);
		}
	}
}

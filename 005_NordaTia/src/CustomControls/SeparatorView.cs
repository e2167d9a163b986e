/*
 * A thin box used as a divider line. A vertical separator gets a fixed width and stretches to full
 * height, and a horizontal one gets a fixed height and stretches to full width. Both use the
 * shared separator colour.
 */
using Common.Infrastructure.Extensions;
using static NordaTia.Resources.AppResources.Colors;
using Xamarin.Forms;

namespace NordaTia.CustomControls
{
    public class SeparatorView : BoxView
    {
        public static double DefaultSize => DeviceExtensions.OnDevice(1, 2);

        public static Color DefaultColor => NordaTia.Resources.AppResources.Colors.Background.SeparatorColor;

        public SeparatorView(Orientation orientation = Orientation.Vertical)
        {
            Color = DefaultColor;

            if (orientation == Orientation.Vertical)
            {
                WidthRequest = DefaultSize;
                VerticalOptions = LayoutOptions.FillAndExpand;
            }
            else
            {
                HeightRequest = DefaultSize;
                HorizontalOptions = LayoutOptions.FillAndExpand;
            }
        }

        public enum Orientation
        {
            Vertical,
            Horizontal
        }
    }
}

/*
 * Shows the expand/collapse handle: an arrow image above a horizontal separator on a white grid,
 * with an empty star-sized row at the top that takes up any extra height. Setting IsCollapsed only
 * swaps the arrow image.
 */
using NordaTia.CustomControls;
using NordaTia.Infrastructure.Extensions;
using Xamarin.Forms;

namespace NordaTia.Views.Calendar
{
    public class CalendarDragView : ContentView
    {
        private readonly Image _expandCollapseImage;

        /// <summary>
        /// Write-only: the value is not stored, it just changes the image.
        /// </summary>
        public bool IsCollapsed
        {
            set { SetCollapsed(value); }
        }

        public CalendarDragView()
        {
            _expandCollapseImage = new Image { Aspect = Aspect.AspectFill, IsVisible = true, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 6, 0, 6) };

            // Set after the image is created, because the setter writes to _expandCollapseImage.
            IsCollapsed = false;

            var result = new Grid { BackgroundColor=Color.White, RowSpacing = 0,RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                }
            };
            result.Children.Add(_expandCollapseImage, 0, 1);
            result.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 2);

            Content = result;
        }

        private void SetCollapsed(bool isCollapsed)
        {
            // A collapsed view shows the "expand" image; an expanded view shows "collapse".
            _expandCollapseImage.Source = ImageSource.FromFile(isCollapsed? "expand" : "collapse");
        }
    }
}

/*
 * Draws a selectable list row: a styled label on the left, a fixed-width holder on the right for
 * the selection image, and a thin separator below. While bindings are attached, the label text and
 * image source follow the Text and IsSelectedImage properties of the cell's binding context.
 */
using Xamarin.Forms;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using System.Runtime.CompilerServices;

namespace Common.UI.Views.Selection
{
    public class SelectItemCell : ExtendedCell
    {
        private Label _cellLabel;

        private Image _isSelectedImage;

        public SelectItemCell():base()
        {
            
        }

        /// <summary>
        /// Only creates the controls; BuildLayout arranges them and so has to run afterwards.
        /// </summary>
        protected override void Initialize()
        {
            _cellLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            _cellLabel.SetStyle(Styles.SelectItemLabel);

            _isSelectedImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20.OnDevice(35),
                WidthRequest = 20.OnDevice(41),
            };
        }

        protected override void BuildLayout()
        {
            // EndAndExpand pushes the image holder to the right end of the row, and the label
            // stays on the left.
            var stackWithImage = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                WidthRequest = 40.OnDevice(53),
                Children = {
                    _isSelectedImage
                }
            };

            var mainCell = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 0, 20, 0).OnDevice(new Thickness(60, 0, 40, 0)),
                Children = {
                    _cellLabel,
                    stackWithImage
                }
            };

            // The cell content stacks the row and its separator with no gap between them.
            View = new StackLayout
            {
                Spacing = 0,
                Children = {
                    mainCell,
                    new SeparatorView(1f.OnDevice(0.5f))
                }
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _cellLabel.SetBinding(Label.TextProperty, "Text");
            _isSelectedImage.SetBinding(Image.SourceProperty, "IsSelectedImage");
        }

        protected override void RemoveBindings()
        {
            // Bindings are removed in reverse order of AddBindings, before the base class does its
            // own removal.
            _isSelectedImage.RemoveBinding(Image.SourceProperty);
            _cellLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}

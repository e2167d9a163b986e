/*
 * Wraps a view supplied by a subclass in a white grid row with a horizontal separator below it,
 * and makes the whole row tappable through one shared recognizer. Initialize creates the padded
 * content holder. BuildLayout places the holder in row 0 of the grid and hands the grid to the
 * base cell. After that, the hiding View property reads and writes only the holder's content, so
 * subclasses can swap their content without rebuilding the row.
 */
using Common.UI.CustomControls;
using Common.ViewModels;
using NordaTia.CustomControls;
using Xamarin.Forms;
using AppResources = Common.Resources.AppResources;

namespace NordaTia.Views.Shared
{
    public class BaseItemCell<TViewModel> : BaseCell<TViewModel>
        where TViewModel : BaseViewModel
    {
        protected readonly TapGestureRecognizer TapGestureRecognizer = new TapGestureRecognizer();

        private ContentView _contentView;

        /// <summary>
        /// Hides the base View. Reading or setting it before Initialize has created the holder
        /// throws a NullReferenceException.
        /// </summary>
        public new View View
        {
            get => _contentView.Content;
            set => _contentView.Content = value;
        }

        protected override void Initialize()
        {
            base.Initialize();

            _contentView = new ContentView
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(AppResources.Constants.HorizontalPadding, 0)
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                GestureRecognizers = { TapGestureRecognizer }
            };

            // Row 0 takes all remaining height and row 1 sizes to the separator.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            grid.Children.Add(_contentView, 0, 0);
            grid.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 1);

            base.View = grid;
        }
    }
}

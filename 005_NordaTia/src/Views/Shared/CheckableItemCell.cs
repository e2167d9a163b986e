/*
 * Shows a check image and a truncated label in a white row above a separator, with the text, check
 * state and tap action all coming from a CheckableItemViewModel. Initialize creates the controls,
 * BuildLayout arranges them, and ApplyStyles styles the label. AddBindings wires the text, image
 * and command, and RemoveBindings undoes them in reverse order before the base teardown. The cell
 * never changes the check state itself: a tap runs the bound command, and the image only follows
 * IsChecked.
 */
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using AppResources = Common.Resources.AppResources;

namespace NordaTia.Views.Shared
{
    public class CheckableItemCell : BaseCell
    {
        private readonly int ImageSize = DeviceExtensions.OnDevice(22, 33);
        private ExtendedLabel _textLabel;
        private Image _checkImage;
        private TapGestureRecognizer _checkRecognizer;

        protected override void Initialize()
        {
            base.Initialize();

            _textLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            _checkRecognizer = new TapGestureRecognizer();

            _checkImage = new Image
            {
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                VerticalOptions = LayoutOptions.Center
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Row 0 takes all remaining height and row 1 is fixed at SeparatorView.DefaultSize.
            // The recognizer sits on the grid, so a tap anywhere on the row, not just on the
            // image, runs the command.
            var grid = new Grid { RowSpacing = 0, BackgroundColor = Color.White, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, new RowDefinition { Height = new GridLength(SeparatorView.DefaultSize, GridUnitType.Absolute) } }, GestureRecognizers = { _checkRecognizer } };
            grid.Children.Add(new StackLayout { Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0), Orientation = StackOrientation.Horizontal, Spacing = 10, Children = { _checkImage, _textLabel } }, 0, 0);
            grid.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical), 0, 1);
            View = grid;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _textLabel.SetStyle(NordaTia.Resources.AppResources.Styles.CheckableCellLabel);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _textLabel.SetBinding(Label.TextProperty, nameof(CheckableItemViewModel.Text));
            // Converts IsChecked to a file image: true loads "checked" and false loads
            // "unchecked". A command that flips IsChecked therefore updates the picture.
            _checkImage.SetBinding(Image.SourceProperty, nameof(CheckableItemViewModel.IsChecked), converter: new GenericValueConverter<bool, ImageSource>(isChecked => ImageSource.FromFile(isChecked ? "checked" : "unchecked")));
            _checkRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CheckableItemViewModel.CheckCommand));
        }

        /// <summary>
        /// Detaches in the reverse order of AddBindings, then lets the base class finish.
        /// </summary>
        protected override void RemoveBindings()
        {
            _checkRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _checkImage.RemoveBinding(Image.SourceProperty);
            _textLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}

/*
 * Draws one selectable option in a list: the option text on the left, a check mark on the right
 * that shows only when the item is selected, and a separator underneath. Initialize creates the
 * label and image that BuildLayout then places, so it must run first. Bindings use string paths
 * against the cell's binding context, so the bound object needs Text, IsHighlighted and IsSelected
 * properties, and those names are not checked at compile time.
 */
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources;
using static Common.Resources.AppResources.Constants;
using static Common.Infrastructure.Extensions.DeviceExtensions;
namespace NordaTia.Views.MyProfile
{
    public class OptionItemCell : BaseCell
    {
        /// <summary>
        /// Used for both the width and the height, so the check mark stays square.
        /// </summary>
        private readonly int ImageSize = OnDevice(13, 20);

        private ExtendedLabel _textLabel;

        private Image _checkImage;

        protected override void Initialize()
        {
            base.Initialize();
            
            // Tail truncation keeps long option text on one line so it does not push the check
            // mark out of the row.
            _textLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            // Starts hidden; only the IsSelected binding shows it.
            _checkImage = new Image
            {
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "read_mark",
                IsVisible = false
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            var labelStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    _textLabel,
                    _checkImage
                }
            };

            // Row 0 fills the height left after the auto-sized separator row.
            var grid = new Grid
            {
                Padding = new Thickness(HorizontalPadding, 0),
                RowSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition{Height = GridLength.Auto}
                },
                Children =
                {
                    {labelStackLayout,0,0}, 
                    {new SeparatorView(), 0, 1} 
                }
            };

            View = grid;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _textLabel.SetStyle(Styles.MyProfile.ValueEntry);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _textLabel.SetBinding(Label.TextProperty, "Text");
            // A highlighted item is dimmed: true gives opacity 0.3, and false gives full opacity
            // 1.
            _textLabel.SetBinding(Label.OpacityProperty, "IsHighlighted", converter: new GenericValueConverter<bool, double> (isHighlighted =>  isHighlighted ? 0.3 : 1));
            _checkImage.SetBinding(IsVisibleProperty, "IsSelected");
        }

        protected override void RemoveBindings()
        {
            _checkImage.RemoveBinding(IsVisibleProperty);
            _textLabel.RemoveBinding(Label.OpacityProperty);
            _textLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}

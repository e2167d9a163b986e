/*
 * Builds a settings row with a bound Text label and a Value line under it, plus a check mark shown
 * by IsChecked and a forward arrow shown by IsNeedFillValue. Initialize creates the four controls,
 * BuildLayout places them in a grid, ApplyStyles styles the two labels, and AddBindings and
 * RemoveBindings attach and detach the bindings. Every later override uses fields assigned in
 * Initialize, so Initialize has to run before any of them.
 */
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using Xamarin.Forms;
using static NordaTia.CustomControls.SeparatorView;

namespace NordaTia.Views.SecuritySettings
{
    public class MethodItemCell: BaseCell
    {
        /// <summary>
        /// Instance field initializers run before the base constructor, so both sizes are already
        /// set even if the base calls Initialize during construction. OnDevice returns one of its
        /// two arguments depending on the device.
        /// </summary>
        private readonly int CheckImageSize = DeviceExtensions.OnDevice(13, 20);
        private readonly int ArrowImageSize = DeviceExtensions.OnDevice(9, 12);

        private ExtendedLabel _textLabel;
        private ExtendedLabel _valueLabel;
        private Image _checkImage;
        private Image _arrowImage;

        public MethodItemCell() : base()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            _textLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            _valueLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            _checkImage = new Image
            {
                HeightRequest = CheckImageSize,
                WidthRequest = CheckImageSize,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("read_mark")
            };
            _arrowImage = new Image
            {
                HeightRequest = ArrowImageSize,
                WidthRequest = ArrowImageSize,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("forward_arrow")
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // The cell Height and the grid's HeightRequest both use RowHeight, which keeps the
            // cell and its content the same height.
            Height = NordaTia.Resources.AppResources.Constants.RowHeight;
            View = new Grid
            {
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                BackgroundColor = Color.White,
                HeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(0.67, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(0.33, GridUnitType.Star)},
                    new RowDefinition {Height = GridLength.Auto}
                },
                Children =
                {
                    {new StackLayout
                    {
                        Spacing = 0,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            _textLabel,
                            _checkImage,
                            _arrowImage
                        }
                    }, 0, 1, 0, 2},
                    {_valueLabel, 0,1},
                    {new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 2},
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _textLabel.SetStyle(NordaTia.Resources.AppResources.Styles.EmployeeLabelStyle);
            _valueLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.SmallNameLabel);
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            // Paths are resolved against the cell's BindingContext. The two images are shown or
            // hidden only by the boolean IsChecked and IsNeedFillValue values.
            _textLabel.SetBinding(Label.TextProperty, "Text");
            _valueLabel.SetBinding(Label.TextProperty, "Value");
            _checkImage.SetBinding(IsVisibleProperty, "IsChecked");
            _arrowImage.SetBinding(IsVisibleProperty, "IsNeedFillValue");
        }

        protected override void RemoveBindings()
        {
            _arrowImage.RemoveBinding(IsVisibleProperty);
            _checkImage.RemoveBinding(IsVisibleProperty);
            _valueLabel.RemoveBinding(Label.TextProperty);
            _textLabel.RemoveBinding(Label.TextProperty);
            base.RemoveBindings();
        }
    }
}

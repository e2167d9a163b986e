/*
 * Builds a fixed-height, tappable list row that shows a check image, a text label and a vertical
 * column of markers, framed by a top and a bottom separator. Initialize creates the controls kept
 * in fields, BuildLayout places them in the row, ApplyStyles styles the label and SetBindings
 * binds everything to a CalendarDetailsSelectableModel. Initialize therefore has to run before the
 * other three, and each override calls its base implementation first. Tapping anywhere on the row
 * runs the model's CheckCommand, and the model's IsChecked value then swaps the check image.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyTime.Calendar;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.CalendarDetails
{
    public class CalendarDetailAvailabilityCell : BaseCell
    {
        /// <summary>
        /// Side of the square check image, chosen between 22 and 33 by DeviceExtensions.OnDevice.
        /// </summary>
        private readonly int ImageSize = DeviceExtensions.OnDevice(22, 33);

        private ExtendedLabel _textLabel;
        private Image _checkImage;
        private TapGestureRecognizer _checkRecognizer;
        private TemplatedStackLayout _markers;
        private SeparatorView _bottomSeparatorView;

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

            // BuildLayout attaches the recognizer to the outer white StackLayout rather than to
            // the image, so the whole row is the tap target and not only the check image.
            _checkRecognizer = new TapGestureRecognizer();
            _checkImage = new Image
            {
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                VerticalOptions = LayoutOptions.Center,
            };
            // The factory ignores its argument and creates a fresh MarkerBindable for each
            // generated item, right-aligned and vertically centered. Here the layout has no
            // margin, unlike the markers in the read-only calendar row.
            _markers = new TemplatedStackLayout(_ => new MarkerBindable { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center })
            {
                Spacing = DeviceExtensions.OnDevice(9),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness()
            };

            // Kept in a field, unlike the top separator, because its colour is bound to
            // HasBottomSeparator.
            _bottomSeparatorView = new SeparatorView(SeparatorView.Orientation.Vertical)
            {
                HeightRequest = SeparatorView.DefaultSize
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // The middle row requests Height minus two separator thicknesses so that both
            // separators fit inside the outer ContentView's HeightRequest. For instance, if Height
            // came out as 60 and SeparatorView.DefaultSize were 1, the middle row would request
            // 58.
            Height = DeviceExtensions.DeviceValue(60);

            View = new ContentView
            {
                HeightRequest = Height,
                BackgroundColor = Resources.AppResources.Colors.Background.LightGray,
                Content = new StackLayout
                {
                    Children =
                    {
                        new SeparatorView(SeparatorView.Orientation.Vertical) {HeightRequest = SeparatorView.DefaultSize},
                        new StackLayout
                        {
                            HeightRequest = Height - SeparatorView.DefaultSize * 2,
                            Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 10,
                            Children =
                            {
                                _checkImage,
                                _textLabel,
                                _markers
                            }
                        },
                        _bottomSeparatorView
                    },
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    GestureRecognizers = {_checkRecognizer}
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _textLabel.SetStyle(Styles.CheckableCellLabel);
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            _textLabel.SetBinding(Label.TextProperty, nameof(CalendarDetailsSelectableModel.Text));
            // IsChecked true loads the "checked" image file and false loads "unchecked". The tap
            // does not change the image directly; the image changes only when the model property
            // changes.
            _checkImage.SetBinding(Image.SourceProperty, nameof(CalendarDetailsSelectableModel.IsChecked), converter: new GenericValueConverter<bool, ImageSource>(isChecked => ImageSource.FromFile(isChecked ? "checked" : "unchecked")));
            _checkRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(CalendarDetailsSelectableModel.CheckCommand));
            _markers.SetBinding(TemplatedStackLayout.ItemsSourceProperty, nameof(CalendarDetailsSelectableModel.Markers));
            // When HasBottomSeparator is false, the separator keeps its height but turns white to
            // match the white StackLayout background. The row therefore stays the same height
            // whether or not the line is shown.
            _bottomSeparatorView.SetBinding(BoxView.ColorProperty, nameof(CalendarDetailsSelectableModel.HasBottomSeparator), converter: new GenericValueConverter<bool, Color>(value => value ? SeparatorView.DefaultColor : Color.White));
        }
    }
}

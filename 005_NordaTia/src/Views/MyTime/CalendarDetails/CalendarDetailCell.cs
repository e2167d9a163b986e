/*
 * Builds a fixed-height, read-only list row with a title, an optional description beneath it and a
 * vertical column of markers at its end, between a top and a bottom separator. Initialize creates
 * the controls, BuildLayout arranges them, ApplyStyles styles both labels and SetBindings binds
 * them to a CalendarDetailsNotSelectableModel. The fields must therefore exist before layout and
 * bindings run, and each override calls its base first. The row has no gesture recognizer, so it
 * carries no command, while its bottom separator and markers behave as in the selectable
 * availability row.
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
    public class CalendarDetailCell : BaseCell
    {
        private ExtendedLabel _textLabel;
        private TemplatedStackLayout _markers;
        private ExtendedLabel _description;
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
            // Second line under the title. It uses the same tail truncation, so a long description
            // stays on one line and is cut off at its end.
            _description = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            // Top and bottom margins of 10 device-scaled units keep the first and last markers off
            // the separators. Each marker sets only its horizontal alignment, so vertical
            // placement comes from the layout's CenterAndExpand.
            _markers = new TemplatedStackLayout(_ => new MarkerBindable { HorizontalOptions = LayoutOptions.End })
            {
                Spacing = DeviceExtensions.OnDevice(9),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness {Top = DeviceExtensions.OnDevice(10), Bottom = DeviceExtensions.OnDevice(10)}
            };

            // Held in a field so its colour can follow HasBottomSeparator. The top separator is
            // created inline in BuildLayout because nothing binds to it.
            _bottomSeparatorView = new SeparatorView(SeparatorView.Orientation.Vertical)
            {
                HeightRequest = SeparatorView.DefaultSize
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // Same arithmetic as the availability row: the middle row requests Height minus two
            // separator sizes so that both separators fit within the ContentView's HeightRequest.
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
                                new StackLayout
                                {
                                    // Title and description sit in their own vertical layout. It
                                    // expands to take the horizontal space left of the markers and
                                    // centers vertically, so when the description is hidden the
                                    // title alone stays centered.
                                    Orientation = StackOrientation.Vertical,
                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    Children =
                                    {
                                        _textLabel,
                                        _description
                                    }
                                },
                                _markers
                            }
                        },
                        _bottomSeparatorView
                    },
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _textLabel.SetStyle(Styles.CheckableCellLabel);
            _description.SetStyle(Styles.MyTime.CalendarDetailsDescriptionStyle);
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            _textLabel.SetBinding(Label.TextProperty, nameof(CalendarDetailsNotSelectableModel.Text));
            _markers.SetBinding(TemplatedStackLayout.ItemsSourceProperty, nameof(CalendarDetailsNotSelectableModel.Markers));
            _description.SetBinding(Label.TextProperty, nameof(CalendarDetailsNotSelectableModel.Description));
            // Both the text and the visibility bind to Description. NotNullVisibilityConverter
            // turns that same value into the IsVisible flag, so the label's presence follows the
            // model's description rather than a separate property.
            _description.SetBinding(IsVisibleProperty, nameof(CalendarDetailsNotSelectableModel.Description), converter: new NotNullVisibilityConverter());
            // A false HasBottomSeparator paints the separator white against the white background
            // instead of removing it, so every row keeps the same height.
            _bottomSeparatorView.SetBinding(BoxView.ColorProperty, nameof(CalendarDetailsNotSelectableModel.HasBottomSeparator), converter: new GenericValueConverter<bool, Color>(value => value ? SeparatorView.DefaultColor : Color.White));
        }
    }
}

/*
 * Displays a date range label between previous and next arrows in a white horizontal bar, driven
 * by a DateRangeViewModel. Initialize builds the label, the arrow images and their padded tap
 * areas, and BuildLayout stacks them. AddBindings ties the label text, both commands and the arrow
 * appearance to the view model. Each arrow's enabled flag picks between a normal and a disabled
 * image and also sets the image's IsEnabled; RemoveBindings detaches every binding that
 * AddBindings made.
 */
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using AppResources = Common.Resources.AppResources;

namespace NordaTia.Views.Shared
{
    public class DateRangeView : ModeledBaseView<DateRangeViewModel>
    {
        /// <summary>
        /// The four image sources are created once per view and returned by the converters in
        /// AddBindings. Toggling an arrow therefore switches between existing objects instead of
        /// creating a new source each time.
        /// </summary>
        private readonly ImageSource _leftArrowImageSource = ImageSource.FromFile("left_arrow");
        private readonly ImageSource _leftArrowDisabledImageSource = ImageSource.FromFile("left_arrow_disabled");
        private readonly ImageSource _rightArrowImageSource = ImageSource.FromFile("right_arrow");
        private readonly ImageSource _rightArrowDisabledImageSource = ImageSource.FromFile("right_arrow_disabled");

        private static readonly int ArrowSize = 20.DeviceValue();

        private ExtendedLabel _dateRangeLabel;
        private Image _prevArrowImage;
        private Image _nextArrowImage;
        private TapGestureRecognizer _prevRecognizer;
        private TapGestureRecognizer _nextRecognizer;
        private ContentView _prevArrowContentView;
        private ContentView _nextArrowContentView;

        public DateRangeView()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            HeightRequest = 50.DeviceValue();

            // CenterAndExpand lets the label take the width left between the two arrow areas and
            // centres its text there.
            _dateRangeLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };

            _prevRecognizer = new TapGestureRecognizer();
            _nextRecognizer = new TapGestureRecognizer();

            // Both images start with the enabled arrows; the source bindings replace these once
            // AddBindings runs.
            _prevArrowImage = new Image { Source = _leftArrowImageSource, HeightRequest = ArrowSize, WidthRequest = ArrowSize, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
            _nextArrowImage = new Image { Source = _rightArrowImageSource, HeightRequest = ArrowSize, WidthRequest = ArrowSize, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };

            // The arrow sits inside a full-height content view with horizontal padding, and the
            // recognizer is on that wrapper, so the tap target is larger than the ArrowSize image.
            // AutomationId joins the runtime type name and the field name, e.g.
            // "DateRangeView_prevArrowContentView" for this class; a subclass gets its own name in
            // front.
            _prevArrowContentView = new ContentView { AutomationId = $"{this.GetType().Name}_{nameof(_prevArrowContentView)}", Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0), VerticalOptions = LayoutOptions.FillAndExpand, Content = _prevArrowImage, GestureRecognizers = { _prevRecognizer } };
            _nextArrowContentView = new ContentView { AutomationId = $"{this.GetType().Name}_{nameof(_nextArrowContentView)}", Padding = new Thickness(AppResources.Constants.HorizontalPadding, 0), VerticalOptions = LayoutOptions.FillAndExpand, Content = _nextArrowImage, GestureRecognizers = { _nextRecognizer } };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                BackgroundColor = Color.White,
                Children = { _prevArrowContentView, _dateRangeLabel, _nextArrowContentView }
            };

            Content = stackLayout;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _dateRangeLabel.SetStyle(NordaTia.Resources.AppResources.Styles.DateRangeLabelStyle);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _dateRangeLabel.SetBinding(Label.TextProperty, nameof(DateRangeViewModel.DateRange));

            _prevRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(DateRangeViewModel.PrevCommand));
            // IsLeftArrowEnabled true returns the normal left arrow and false the disabled one.
            // The same flag is bound to the image's IsEnabled below.
            _prevArrowImage.SetBinding(Image.SourceProperty, nameof(DateRangeViewModel.IsLeftArrowEnabled), converter: new GenericValueConverter<bool, ImageSource>(isEnabled => isEnabled ? _leftArrowImageSource : _leftArrowDisabledImageSource));
            _prevArrowImage.SetBinding(VisualElement.IsEnabledProperty, nameof(DateRangeViewModel.IsLeftArrowEnabled));

            _nextRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(DateRangeViewModel.NextCommand));
            // Mirrors the previous arrow, using IsRightArrowEnabled and the right-arrow sources.
            _nextArrowImage.SetBinding(Image.SourceProperty, nameof(DateRangeViewModel.IsRightArrowEnabled), converter: new GenericValueConverter<bool, ImageSource>(isEnabled => isEnabled ? _rightArrowImageSource : _rightArrowDisabledImageSource));
            _nextArrowImage.SetBinding(VisualElement.IsEnabledProperty, nameof(DateRangeViewModel.IsRightArrowEnabled));
        }

        /// <summary>
        /// Removes each of the seven bindings made in AddBindings, with the base call coming first
        /// here.
        /// </summary>
        public override void RemoveBindings()
        {
            base.RemoveBindings();

            _dateRangeLabel.RemoveBinding(Label.TextProperty);

            _prevArrowImage.RemoveBinding(Image.SourceProperty);
            _prevArrowImage.RemoveBinding(VisualElement.IsEnabledProperty);
            _prevRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);

            _nextArrowImage.RemoveBinding(Image.SourceProperty);
            _nextArrowImage.RemoveBinding(VisualElement.IsEnabledProperty);
            _nextRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
        }
    }
}

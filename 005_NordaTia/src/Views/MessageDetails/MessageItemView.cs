/*
 * Renders one chat message as a bubble: a header with name and time, a framed message text, and a
 * read mark below it. The isOwnMessage flag passed to the constructor sets the alignment, side
 * margin, corner shape and background colour of the bubble. The constructor runs Initialize,
 * BuildLayout and ApplyStyles in that order, so every control exists before it is placed or
 * styled. AddBindings attaches the labels and the read mark to the view model, and RemoveBindings
 * detaches them in reverse order.
 */
using Common.UI.CustomControls;
using Common.UI.Enums;
using Common.UI.Extensions;
using Common.UI.Views;
using Common.Infrastructure.Extensions;
using NordaTia.Resources;
using NordaTia.ViewModels.MessageDetails;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordaTia.Views.MessageDetails
{
    public class MessageItemView : BaseView<MessageItemViewModel>
    {
        private ExtendedLabel _nameLabel;
        private ExtendedLabel _timeLabel;
        private ExtendedLabel _messageLabel;
        private ExtendedFrame _frame;
        private Image _isReadImage;
        private StackLayout _contentLayout;
        private Grid _grid;

        /// <summary>
        /// Set once in the constructor before Initialize runs, since Initialize reads it to choose
        /// every side-dependent value.
        /// </summary>
        private bool _isOwnMessage;

        public MessageItemView(bool isOwnMessage)
        {
            _isOwnMessage = isOwnMessage;

            // Bindings are not attached here. AddBindings must be called separately once a view
            // model is available.
            Initialize();
            BuildLayout();
            ApplyStyles();
        }

        public override void Initialize()
        {
            // Own messages align to End with a 20-unit left margin, and others align to Start with
            // a 20-unit right margin, which keeps a gap on the far side. Text alignment stays
            // Start in both cases, so the words inside a bubble always read from the left.
            var horizontalMessageOption = _isOwnMessage ? LayoutOptions.End : LayoutOptions.Start;
            var textAlignment = TextAlignment.Start;
            var margin = _isOwnMessage ? new Thickness { Left = 20 } : new Thickness { Right = 20 };

            _nameLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = textAlignment,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            _timeLabel = new ExtendedLabel();

            // The name takes the star column and is cut off at the end, while the time keeps its
            // natural width in the Auto column.
            _grid = new Grid
            {
                HorizontalOptions = horizontalMessageOption,
                Padding = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };

            _messageLabel = new ExtendedLabel()
            {
                HorizontalOptions = horizontalMessageOption,
                HorizontalTextAlignment = textAlignment,
                MaxRowsCount = 0,
                LineBreakMode = LineBreakMode.WordWrap
            };

            // The plain CornerRadius is 0, and CustomCorners rounds three corners. The square
            // corner is top-right for own messages and top-left for others, which is the side the
            // bubble is aligned to. The padding equals the radius (10 or 15), so the text clears
            // the curves.
            _frame = new ExtendedFrame
            {
                HorizontalOptions = horizontalMessageOption,
                HasShadow = false,
                Padding = FrameCornerRadius,
                CornerRadius = 0,
                CustomCorners = _isOwnMessage
                    ? (ViewCorner.TopLeft | ViewCorner.BottomLeft | ViewCorner.BottomRight, FrameCornerRadius)
                    : (ViewCorner.TopRight | ViewCorner.BottomLeft | ViewCorner.BottomRight, FrameCornerRadius),
                BackgroundColor = _isOwnMessage
                    ? AppResources.Colors.Background.LightGray
                    : AppResources.Colors.Background.IncommingMessage,
                Content = _messageLabel
            };
            // Shown only while IsRead is true, through the binding in AddBindings.
            _isReadImage = new Image
            {
                HorizontalOptions = horizontalMessageOption,
                Source = ImageSource.FromFile("read_mark"),
                HeightRequest = 10,
                WidthRequest = 10
            };

            // A bottom padding of 10 separates this message from the next one stacked below it.
            _contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = margin,
                Padding = new Thickness
                {
                    Bottom = 10
                },
                HorizontalOptions = horizontalMessageOption,
                Children =
                {
                    new ContentView
                    {
                        Content = _grid,
                        Padding = 0
                    },
                    _frame,
                    _isReadImage
                }
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // The grid has no row definitions, so both labels share the implicit single row.
            _grid.Children.Add(_nameLabel, 0, 0);
            _grid.Children.Add(_timeLabel, 1, 0);

            Content = _contentLayout;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _nameLabel.SetStyle(AppResources.Styles.MessageDetails.LocationLabelStyle);
            _timeLabel.SetStyle(AppResources.Styles.MessageDetails.LocationLabelStyle);
            _messageLabel.SetStyle(AppResources.Styles.MessageDetails.MessageLabelStyle);
        }

        public override void AddBindings()
        {
            base.AddBindings();
            _nameLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Name));
            _timeLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Time));
            _messageLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Message));
            // Binds IsRead straight to IsVisible, so IsRead has to yield a boolean.
            _isReadImage.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsRead));
        }

        public override void RemoveBindings()
        {
            _isReadImage.RemoveBinding(VisualElement.IsVisibleProperty);
            _messageLabel.RemoveBinding(Label.TextProperty);
            _timeLabel.RemoveBinding(Label.TextProperty);
            _nameLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }

        /// <summary>
        /// A static readonly field is initialized before any instance constructor runs, so
        /// Initialize can use it even though it is declared last.
        /// </summary>
        private static readonly int FrameCornerRadius = DeviceExtensions.OnDevice(10, 15);
    }
}

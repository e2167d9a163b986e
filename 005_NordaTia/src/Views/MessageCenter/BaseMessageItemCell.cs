/*
 * Builds a swipeable message-list row that shows a subject, a sent date and time, and two optional
 * status icons in a three-column grid over a full-width separator. Initialize creates the
 * controls, BuildLayout places them into DataGrid and makes that grid the cell's View, ApplyStyles
 * styles the labels, and AddBindings ties them to the row's view model. BuildLayout and
 * ApplyStyles read fields that only Initialize assigns, so Initialize has to run first.
 * RemoveBindings undoes AddBindings in reverse order before the base class runs its own cleanup.
 */
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Converters;
using Common.UI.Extensions;
using Common.Infrastructure.Extensions;
using Common.UI.Views;
using NordaTia.CustomControls;
using NordaTia.Models.Message;
using NordaTia.ViewModels.MessageCenter;
using NordaTia.Views.Shared;
using Xamarin.Forms;

namespace NordaTia.Views.MessageCenter
{
    public class BaseMessageItemCell : SwipeCell<BaseMessageItemViewModel<BaseMessageModel>>
    {
        /// <summary>
        /// The icon size and padding each come from DeviceExtensions.OnDevice, which picks one of
        /// the two given values (16 or 24, and 6 or 12).
        /// </summary>
        private static readonly int ImageSize = DeviceExtensions.OnDevice(16, 24);
        private static readonly int ImagePadding = DeviceExtensions.OnDevice(6, 12);

        /// <summary>
        /// SubjectLabel and DataGrid are protected, so derived cells can restyle the subject or add
        /// more children to the grid.
        /// </summary>
        protected ExtendedLabel SubjectLabel;
        
        private Image _highImportanceImage;
        private Image _businessDateImage;
        private ExtendedLabel _dateLabel;
        private ExtendedLabel _timeLabel;
        private StackLayout _statusLayout;
        protected Grid DataGrid;

        protected override void Initialize()
        {
            base.Initialize();

            // The first and last columns have fixed widths (40 or 60, and 90 or 120) and the
            // middle column takes the rest. The two star rows share the height equally, and the
            // third row is exactly as tall as a separator.
            DataGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(DeviceExtensions.OnDevice(40, 60))},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(DeviceExtensions.OnDevice(90, 120))}
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(SeparatorView.DefaultSize)}
                }
            };

            // The subject is pinned to the bottom of the first row and cut off at the end, so a
            // long subject never wraps into the second row.
            SubjectLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            // The date sits at the bottom of row 0 and the time at the top of row 1, so the two
            // labels meet at the row boundary.
            _dateLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness
                {
                    Right = AppResources.Constants.HorizontalPadding
                }
            };

            _timeLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness
                {
                    Right = AppResources.Constants.HorizontalPadding
                }
            };

            // The icon is half as wide as it is tall; the integer division gives 8 for a size of
            // 16 and 12 for a size of 24. It stays hidden until its binding makes it visible.
            _highImportanceImage = new Image
            {
                IsVisible = false,
                HeightRequest = ImageSize,
                WidthRequest = ImageSize / 2,
                Margin = new Thickness
                {
                    Top = ImagePadding, // Does nut use 'Padding' as the item is getting collapsed if no 'business date' is visible
                },
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("high_importance")
            };

            _businessDateImage = new Image
            {
                IsVisible = false,
                HeightRequest = ImageSize,
                WidthRequest = ImageSize,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness
                {
                    Top = ImagePadding, // Does nut use 'Padding' as the item is getting collapsed if no 'business date' is visible
                },
                Source = ImageSource.FromFile("business_date")
            };

            // With Spacing 1, the two icons sit nearly touching when both are visible.
            _statusLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 1,

                Children =
                {
                    _highImportanceImage,
                    _businessDateImage
                },

                // Needed outside of the above stated reason -> Align end in the grid
                HorizontalOptions = LayoutOptions.End
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // Only row 0 of the first two columns is used. Row 1 holds just the time in the last
            // column.
            DataGrid.Children.Add(_statusLayout, 0, 0);
            DataGrid.Children.Add(SubjectLabel, 1, 0);
            DataGrid.Children.Add(_dateLabel, 2, 0);
            DataGrid.Children.Add(_timeLabel, 2, 1);

            // The separator spans columns 0 to 2 in row 2, so it runs under the whole row.
            DataGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical), 0, 3, 2, 3);
            View = DataGrid;
        }

        /// <summary>
        /// The date and time share one style, so changing that style changes both labels.
        /// </summary>
        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            SubjectLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.SubjectLabelStyle);
            _dateLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.DateTimeLabelStyle);
            _timeLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.DateTimeLabelStyle);
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            // The binding path, built with nameof, is the string "Model.HighImportance", resolved
            // against the cell's binding context.
            _highImportanceImage.SetBinding(IsVisibleProperty, nameof(ViewModel.Model) + "." +
                                                               nameof(ViewModel.Model.HighImportance));

            // This icon is not bound to a boolean. Its visibility comes from BusinessDate passed
            // through NotNullVisibilityConverter.
            _businessDateImage.SetBinding(IsVisibleProperty, nameof(ViewModel.Model) + "." +
                                                             nameof(ViewModel.Model.BusinessDate),
                converter: new NotNullVisibilityConverter());
            _dateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.SentDate));
            _timeLabel.SetBinding(Label.TextProperty, nameof(ViewModel.SentTime));
            SubjectLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Model) + "." +
                                                        nameof(ViewModel.Model.Subject),
                // Trim used here since XF don't support Trimstart nor TrimEnd
                converter: new GenericValueConverter<string, string>(value => value.Trim()));
        }

        /// <summary>
        /// Bindings are removed in reverse order of AddBindings, and base.RemoveBindings runs last,
        /// mirroring base.AddBindings running first.
        /// </summary>
        protected override void RemoveBindings()
        {
            SubjectLabel.RemoveBinding(Label.TextProperty);
            _timeLabel.RemoveBinding(Label.TextProperty);
            _dateLabel.RemoveBinding(Label.TextProperty);
            _businessDateImage.RemoveBinding(IsVisibleProperty);
            _highImportanceImage.RemoveBinding(IsVisibleProperty);

            base.RemoveBindings();
        }
    }
}

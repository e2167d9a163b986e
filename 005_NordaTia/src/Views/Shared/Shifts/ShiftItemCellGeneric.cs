/*
 * Defines a swipeable list cell for any view model derived from BaseShiftItemViewModel. It lays
 * out start and end times, a position with an optional badge, a station, hours and an icon in a
 * four-column grid with a bottom separator. Initialize creates the controls and sets the cell
 * height. BuildLayout fills DataGrid and hands it to the base as RootLayout, ApplyStyles sets
 * label styles, and SetBindings connects everything to the view model. Subclasses can reach
 * DataGrid, TitleBadge and TimeSeparator directly and can add height through ContentHeight. A
 * bound IsTimeHighlighted flag recolors both time labels through OnPropertyChanged.
 */
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.Shared.Shifts;
using Xamarin.Forms;
using static NordaTia.CustomControls.SeparatorView;
using static NordaTia.Resources.AppResources.Constants;
using static Common.Helpers.BindingHelper;
using static Xamarin.Forms.BindingMode;
using static Common.Infrastructure.Extensions.DeviceExtensions;
using static NordaTia.Resources.AppResources.Colors;

namespace NordaTia.Views.Shared.Shifts
{
    public class ShiftItemCellGeneric<TViewModel>: SwipeCell<TViewModel> where TViewModel : BaseShiftItemViewModel
    {
        /// <summary>
        /// Because the class is generic, one static property exists per closed generic type, each
        /// defaulting to false. Its value comes only from the binding in SetBindings, and changes
        /// to it are handled in OnPropertyChanged.
        /// </summary>
        protected static readonly BindableProperty IsTimeHighlightedProperty = Create<ShiftItemCellGeneric<TViewModel>, bool>(nameof(IsTimeHighlighted), false);
        protected bool IsTimeHighlighted
        {
            get => (bool)GetValue(IsTimeHighlightedProperty);
            set => SetValue(IsTimeHighlightedProperty, value);
        }
        /// <summary>
        /// These members are protected, so subclasses can add to or restyle the grid, the badge and
        /// the time separator after the base set-up.
        /// </summary>
        protected Grid DataGrid;
        protected Image TitleBadge;
        protected SeparatorView TimeSeparator;

        private static readonly int TakeBackIconWidth = OnDevice(18, 26);
        /// <summary>
        /// OnDevice picks one of the two values for the device. GridHeight becomes the grid's
        /// HeightRequest and is also the base of CellHeight.
        /// </summary>
        private static readonly double GridHeight = OnDevice(50, 80);
        private const int TitleBadgeSize = 13;

        private ExtendedLabel _startTimeLabel;
        private ExtendedLabel _endTimeLabel;
        private ExtendedLabel _positionLabel;
        private ExtendedLabel _stationLabel;
        private ExtendedLabel _shiftHoursLabel;
        private Image _takeBackImage;
        /// <summary>
        /// Subclasses override ContentHeight to make the cell taller. CellHeight is read in
        /// Initialize, so an override runs during Initialize and must not rely on subclass state
        /// that is set later. For example, with GridHeight 50 and ContentHeight 0, CellHeight is 50
        /// + DefaultSize.
        /// </summary>
        protected virtual double ContentHeight => 0;
        protected double CellHeight => GridHeight + ContentHeight + DefaultSize; 

		protected override void Initialize()
        {
            base.Initialize();
            Height = CellHeight;
            _startTimeLabel = new ExtendedLabel
            {
                Margin = new Thickness { Left = Common.Resources.AppResources.Constants.HorizontalPadding },
                VerticalOptions = LayoutOptions.End,
                AutomationId = GetType().Name + "__startTimeLabel" 
            };
            _endTimeLabel = new ExtendedLabel
            {
                Margin = new Thickness { Left = Common.Resources.AppResources.Constants.HorizontalPadding },
                VerticalOptions = LayoutOptions.Start,
                AutomationId = GetType().Name + "__endTimeLabel" 
            };
            TimeSeparator = new SeparatorView(SeparatorView.Orientation.Vertical);
            _shiftHoursLabel = new ExtendedLabel
            {
                    Margin = new Thickness { Right = Common.Resources.AppResources.Constants.HorizontalPadding },
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                AutomationId = GetType().Name + "__shiftHoursLabel" 
            };
            _positionLabel = new ExtendedLabel
            {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.End,
                    LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = GetType().Name + "__positionLabel" 
            };
            _stationLabel = new ExtendedLabel
            {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = GetType().Name + "__stationLabel" 
            };
            TitleBadge = new Image
            {
                HeightRequest = TitleBadgeSize,
                WidthRequest = TitleBadgeSize,
                IsVisible = false,
                AutomationId = $"{GetType().Name}_TitleBadge"
            };
            _takeBackImage = new Image
            {
                WidthRequest = TakeBackIconWidth,
                HeightRequest = TakeBackIconWidth,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness { Right = Common.Resources.AppResources.Constants.HorizontalPadding },
                AutomationId = GetType().Name + "__takeBackImage" 
            };

            // The columns hold the fixed-width times, the Auto-width vertical separator, the
            // star-width position and station, and the fixed-width icon and hours. The rows are
            // two equal star rows for the two text lines and a fixed DefaultSize row for the
            // bottom separator.
            DataGrid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0d,
                BackgroundColor = Color.White,
                HeightRequest = GridHeight,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(NordaTia.Resources.AppResources.Constants.TimeAreaWidth, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(NordaTia.Resources.AppResources.Constants.TimeAreaWidth, GridUnitType.Absolute) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength (DefaultSize, GridUnitType.Absolute) }
                }
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            DataGrid.Children.Add(_startTimeLabel, 0, 0);
            DataGrid.Children.Add(_endTimeLabel, 0, 1);
            // Spans column 1 across rows 0 and 1, dividing the time column from the rest.
            DataGrid.Children.Add(TimeSeparator, 1, 2, 0, 2);
            DataGrid.Children.Add( new StackLayout
                {
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        _positionLabel,
                        TitleBadge
                    },
                },
                2, 0);
            DataGrid.Children.Add(_stationLabel, 2, 1);
            DataGrid.Children.Add(_takeBackImage, 3, 0);
            DataGrid.Children.Add(_shiftHoursLabel, 3, 1);
            // Spans columns 0 to ColumnDefinitions.Count (4) and rows RowDefinitions.Count - 1 to
            // Count (2 to 3), so it fills the last row across the whole width. Because the span is
            // computed from the counts, it follows the definitions as they stand when BuildLayout
            // runs.
            DataGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical), 0,
                DataGrid.ColumnDefinitions.Count, DataGrid.RowDefinitions.Count - 1, DataGrid.RowDefinitions.Count);
            RootLayout = DataGrid;
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _startTimeLabel.SetStyle(NordaTia.Resources.AppResources.Styles.TimeLabelStyle);
            _endTimeLabel.SetStyle(NordaTia.Resources.AppResources.Styles.TimeLabelStyle);
            _shiftHoursLabel.SetStyle(NordaTia.Resources.AppResources.Styles.HoursLabelStyle);
            _positionLabel.SetStyle(NordaTia.Resources.AppResources.Styles.PositionLabelStyle);
            _stationLabel.SetStyle(NordaTia.Resources.AppResources.Styles.StationLabelStyle);
        }

        protected override void SetBindings()
        {
            base.SetBindings();
            _startTimeLabel.SetBinding(Label.TextProperty, nameof(BaseShiftItemViewModel.StartTime));
            _endTimeLabel.SetBinding(Label.TextProperty, nameof(BaseShiftItemViewModel.EndTime));
            // Position and station bind through Model, while times, hours and the icon bind
            // directly to the cell's view model.
            _positionLabel.SetBinding(Label.TextProperty, $"{nameof(ViewModel.Model)}.{nameof(ViewModel.Model.PositionName)}");
            _stationLabel.SetBinding(Label.TextProperty, $"{nameof(ViewModel.Model)}.{nameof(ViewModel.Model.StationName)}");
            _shiftHoursLabel.SetBinding(Label.TextProperty, nameof(BaseShiftItemViewModel.Hours));
            _takeBackImage.SetBinding(Image.SourceProperty, nameof(BaseShiftItemViewModel.ShiftImageSource));
            // The icon's Source and IsVisible both bind to ShiftImageSource, and the converter
            // maps that same value to IsVisible.
            _takeBackImage.SetBinding(IsVisibleProperty, nameof(BaseShiftItemViewModel.ShiftImageSource), converter: new NotNullVisibilityConverter());
            // Dims the whole grid: IsShiftInactive true gives opacity 0.3, and false gives 1.
            DataGrid.SetBinding(OpacityProperty, nameof(BaseShiftItemViewModel.IsShiftInactive), converter: new GenericValueConverter<bool, double>(isInactive => isInactive ? 0.3 : 1));
            // The path is the string IsTimeHighlighted, so the view model must expose a property
            // with that name. The cell's own bindable property then follows it.
            this.SetBinding(IsTimeHighlightedProperty, nameof(IsTimeHighlighted));
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // BindableObject raises this only when the value actually changes. While the value
            // stays at its default of false, the labels keep the color they already had. A reused
            // cell that goes from true to false is set back to black.
            if (propertyName == IsTimeHighlightedProperty.PropertyName)
            {
                _startTimeLabel.TextColor = IsTimeHighlighted ? AppColors.Red : Color.Black;
                _endTimeLabel.TextColor = IsTimeHighlighted ? AppColors.Red : Color.Black; 
            }
        }
    }
}

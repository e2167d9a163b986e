/*
 * Shows one swap's shift as a framed block: an optional location line on top, the start date on
 * the left, and the time plus position, station and hours between separator lines. BuildLayout,
 * ApplyStyles and AddBindings all use the grids and labels that Initialize creates, so Initialize
 * must run before them. RemoveBindings detaches the same six text bindings that AddBindings sets.
 */
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Views;
using NordaTia.CustomControls;
using NordaTia.ViewModels.AvailableShifts;
using Xamarin.Forms;

namespace NordaTia.Views.AvailableShifts
{
    public class SwapInfoView : BaseView<SwapInfoItemViewModel>
    {
        #region Properties

        /// <summary>
        /// Reads false and ignores writes until Initialize has created the location label, so a
        /// value set before that is lost.
        /// </summary>
        public bool ShowLocationLabel
        {
            get => _locationLabel?.IsVisible ?? false;
            set
            {
                if (_locationLabel != null)
                {
                    _locationLabel.IsVisible = value;
                }
            }
        }

        #region Views

        private ExtendedLabel _locationLabel;
        private ExtendedLabel _dateLabel;
        private Grid _infoGrid;
        private ExtendedLabel _timeLabel;
        private ExtendedLabel _positionLabel;
        private ExtendedLabel _stationLabel;
        private ExtendedLabel _hoursLabel;

        #endregion

        #endregion

        #region Fields

        private Grid _contentGrid;

        #endregion

        #region Initialization

        public override void Initialize()
        {
            base.Initialize();

            // Six columns and four rows. Row 0 holds the location, and rows 1 and 3 hold
            // horizontal separators. The star row 2 holds time and info between vertical
            // separators, and the star column 4 gives the info block the remaining width.
            _contentGrid = new Grid
            {
                Margin = new Thickness
                {
                    Left = Constants.HorizontalPadding,
                    Right = 40.OnDevice(60),
                    Bottom = 8.OnDevice(12),
                },
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // AutomationIds start with the runtime type name, so a subclass gets its own prefix.
            _locationLabel = new ExtendedLabel { Margin = new Thickness { Left = 6.OnDevice(9) }, AutomationId = GetType().Name + "__locationLabel" };
            _dateLabel = new ExtendedLabel
            {
                Margin = new Thickness { Right = 4.OnDevice(6) },
                MaxRowsCount = 3,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = GetType().Name + "__dateLabel",
            };

            // Two equal-height rows: position on top, then station and hours side by side below,
            // with hours in the auto column at the right.
            _infoGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                },
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(6.OnDevice(9), 0)
            };

            // Side margins of 10 or 15 by OnDevice keep the time clear of the separators on both
            // sides.
            _timeLabel = new ExtendedLabel { MaxRowsCount = 2, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10.OnDevice(15), 0), AutomationId = GetType().Name + "__timeLabel" };

            _positionLabel = new ExtendedLabel { VerticalOptions = LayoutOptions.Center, AutomationId = GetType().Name + "__positionLabel" };
            _stationLabel = new ExtendedLabel { VerticalOptions = LayoutOptions.Center, AutomationId = GetType().Name + "__stationLabel" };
            _hoursLabel = new ExtendedLabel { VerticalOptions = LayoutOptions.Center, AutomationId = GetType().Name + "__hoursLabel" };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            Content = _contentGrid;

            // Spans from column 2 to the end in row 0, so the location starts above the time
            // column rather than above the date.
            _contentGrid.Children.Add(_locationLabel, 2, _contentGrid.ColumnDefinitions.Count, 0, 1);

            // The date takes column 0 across rows 1 through 3, to the left of the framed block.
            _contentGrid.Children.Add(_dateLabel, 0, 1, 1, _contentGrid.RowDefinitions.Count);
            // Right and bottom bounds are exclusive, so this separator covers columns 1 to 5 of
            // row 1 and forms the top edge of the block.
            _contentGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 1, _contentGrid.ColumnDefinitions.Count, 1, 2);

            // Vertical separators at columns 1, 3 and 5 bracket the time and the info grid.
            _contentGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical), 1, 2);

            _contentGrid.Children.Add(_timeLabel, 2, 2);
            _contentGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical), 3, 2);
            _contentGrid.Children.Add(_infoGrid, 4, 2);
            _contentGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Vertical), 5, 2);

            // Bottom edge of the block in row 3, spanning the same columns as the top edge.
            _contentGrid.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 1, _contentGrid.ColumnDefinitions.Count, 3, 4);

            _infoGrid.Children.Add(_positionLabel, 0, 0);
            _infoGrid.Children.Add(_stationLabel, 0, 1);
            _infoGrid.Children.Add(_hoursLabel, 1, 1);
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _dateLabel.Style = NordaTia.Resources.AppResources.Styles.AvailableShifts.SwapInfo.Date;
            _locationLabel.Style = NordaTia.Resources.AppResources.Styles.AvailableShifts.SwapInfo.Location;

            _timeLabel.Style = NordaTia.Resources.AppResources.Styles.AvailableShifts.SwapInfo.Time;

            // Position gets the Title style, while station and hours share the SubTitle style.
            _positionLabel.Style = NordaTia.Resources.AppResources.Styles.AvailableShifts.SwapInfo.Title;
            _stationLabel.Style = NordaTia.Resources.AppResources.Styles.AvailableShifts.SwapInfo.SubTitle;
            _hoursLabel.Style = NordaTia.Resources.AppResources.Styles.AvailableShifts.SwapInfo.SubTitle;
        }

        public override void AddBindings()
        {
            base.AddBindings();

            // LocationName, PositionName and StationName come from the nested Model, while the
            // date, time and hours strings come from the view model itself.
            _locationLabel.SetBinding(Label.TextProperty, "Model." + nameof(ViewModel.Model.LocationName));
            _dateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.StartDateString));

            _positionLabel.SetBinding(Label.TextProperty, "Model." + nameof(ViewModel.Model.PositionName));
            _stationLabel.SetBinding(Label.TextProperty, "Model." + nameof(ViewModel.Model.StationName));

            _timeLabel.SetBinding(Label.TextProperty, nameof(ViewModel.TimeString));
            _hoursLabel.SetBinding(Label.TextProperty, nameof(ViewModel.HoursString));
        }

        public override void RemoveBindings()
        {
            // Bindings are removed in the reverse order of AddBindings, and the base runs last,
            // mirroring its first call there.
            _hoursLabel.RemoveBinding(Label.TextProperty);
            _timeLabel.RemoveBinding(Label.TextProperty);

            _stationLabel.RemoveBinding(Label.TextProperty);
            _positionLabel.RemoveBinding(Label.TextProperty);

            _dateLabel.RemoveBinding(Label.TextProperty);
            _locationLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }

        #endregion
    }
}

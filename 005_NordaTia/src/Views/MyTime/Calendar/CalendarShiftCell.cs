/*
 * Renders one shift in the calendar as a two-row cell, with the position name and an optional
 * take-back icon on top and the station and formatted hours below. Initialize creates the
 * controls, and BuildLayout places them in a grid, so it depends on them already existing.
 * AddBindings wires the controls to the ShiftItemViewModel properties. RemoveBindings undoes
 * exactly those four bindings, so the two lists must be kept in step.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyTime;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.Calendar
{
    public class CalendarShiftCell : BaseMyTimeCell<ShiftItemViewModel>
    {
        #region Properties, Indexers

        /// <summary>
        /// Computed once for the type, so every cell shares the same scaled icon width.
        /// </summary>
        private static readonly int TakeBackIconWidth = 16.DeviceValue();

        private ExtendedLabel _positionLabel;
        private ExtendedLabel _stationLabel;
        private ExtendedLabel _hoursLabel;
        private Image _takeBackImage;

        #endregion


        #region Methods

        #region Protected

        protected override void Initialize()
        {
            base.Initialize();

            // Shift rows use one fixed separator color instead of deriving it from the data.
            SeparatorColor = Colors.Calendar.Green;

            _positionLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Styles.Labels.Black15Bold
            };

            _stationLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Styles.Labels.Black13Light
            };

            _hoursLabel = new ExtendedLabel
            {
                Style = Styles.Labels.Gray13Light
            };

            // Hidden until the IsTakeBackPossible binding says otherwise, so a row shows no icon
            // before its data arrives.
            _takeBackImage = new Image
            {
                WidthRequest = TakeBackIconWidth,
                IsVisible = false,
                Source = ImageSource.FromFile("take_back")
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Height = 60.DeviceValue();

            // Two equal-height rows split the 60-unit height; column 0 takes the remaining width
            // and column 1 is only as wide as the hours text. The position stack is added with
            // left 0, right 2, top 0, bottom 1, so it spans both columns of row 0, while station
            // sits in row 1 column 0 and hours in row 1 column 1.
            View = new Grid
            {
                HeightRequest = Height,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness { Right = AppResources.Constants.HorizontalPadding },
                RowSpacing = 0,
                ColumnSpacing = 8.DeviceValue(),
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children =
                {
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.Center,
                            Spacing = 8.DeviceValue(),
                            Children =
                            {
                                _positionLabel,
                                _takeBackImage
                            }
                        }, 0, 2, 0, 1
                    },
                    { _stationLabel, 0, 1, 1, 2 },
                    { _hoursLabel, 1, 2, 1, 2 }
                }
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _positionLabel.SetBinding(Label.TextProperty, nameof(ShiftItemViewModel.Position));
            _stationLabel.SetBinding(Label.TextProperty, nameof(ShiftItemViewModel.Station));
            _takeBackImage.SetBinding(VisualElement.IsVisibleProperty, nameof(ShiftItemViewModel.IsTakeBackPossible));

            // The converter appends the hours unit: 7.5 becomes the ToNumberString form of 7.5
            // followed by a space and Labels.Hours, while a null value leaves only the space and
            // the unit.
            var formattedHoursConverter = new GenericValueConverter<double?, string>(hours => $"{hours?.ToNumberString()} {Labels.Hours}");

            _hoursLabel.SetBinding(Label.TextProperty, nameof(ShiftItemViewModel.Hours), converter: formattedHoursConverter);
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            _positionLabel.RemoveBinding(Label.TextProperty);
            _stationLabel.RemoveBinding(Label.TextProperty);
            _takeBackImage.RemoveBinding(VisualElement.IsVisibleProperty);
            _hoursLabel.RemoveBinding(Label.TextProperty);
        }

        #endregion

        #endregion
    }
}

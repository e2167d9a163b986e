/*
 * Shows three hour figures from an AdjustedHoursCellViewModel side by side: original, adjusted and
 * variance, each above a small caption. Initialize creates the six labels, BuildLayout places them
 * in a grey padded grid, and SetBindings binds only the three value labels, because the captions
 * hold fixed localized text. BuildLayout and SetBindings use the labels Initialize creates, so
 * Initialize must run first.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using NordaTia.Converters;
using NordaTia.Resources;
using NordaTia.ViewModels.MyShiftsWorked;
using Multilingual = NordaTia.Resources.Multilingual;

using Xamarin.Forms;

namespace NordaTia.Views.MyShiftsWorked
{
    public class AdjustedHoursCell : BaseCell<AdjustedHoursCellViewModel>
    {
        /// <summary>
        /// Value label for the original hours; its caption sits in the row below it.
        /// </summary>
        private Label _originalHours;
        private Label _originalHoursLabel;

        /// <summary>
        /// Adjusted hours use the bold black style, which sets them apart from the grey original
        /// and variance figures.
        /// </summary>
        private Label _adjustedHours;
        private Label _adjustedHoursLabel;

        /// <summary>
        /// Variance is formatted with a sign flag that the other two values do not use.
        /// </summary>
        private Label _varianceHours;
        private Label _varianceHoursLabel;

        protected override void Initialize()
        {
            base.Initialize();

            _originalHours = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Style = AppResources.Styles.Labels.NormalGray
            };
            _originalHoursLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Multilingual.Labels.OriginalHrs,
                Style = AppResources.Styles.Labels.SmallGray
            };

            _adjustedHours = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Style = AppResources.Styles.Labels.Black15Bold
            };
            _adjustedHoursLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Multilingual.Labels.AdjustedHrs,
                Style = AppResources.Styles.Labels.SmallGray
            };

            _varianceHours = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Style = AppResources.Styles.Labels.NormalGray
            };
            _varianceHoursLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Multilingual.Labels.Variance,
                Style = AppResources.Styles.Labels.SmallGray
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Height is set before the container is built because the container copies it into its
            // HeightRequest.
            Height = 55.DeviceValue();

            var hoursContentView = new ContentView
            {
                HeightRequest = Height,
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Padding = new Thickness(40.DeviceValue(), 0d)
            };
            // The two-value Thickness above gives 40 device units on the left and right and 0 on
            // the top and bottom. This line keeps those sides and sets only the bottom to 5, which
            // shifts the grid's centred content up slightly.
            hoursContentView.Padding = new Thickness(hoursContentView.Padding.Left, hoursContentView.Padding.Top, hoursContentView.Padding.Right, 5.DeviceValue());

            // The three star columns split the width equally. Row 0 holds each value and row 1
            // holds its caption, and both rows size to their content.
            var hoursGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 6.DeviceValue(),
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            // Children.Add takes (view, column, row), so original hours go in column 0, adjusted
            // hours in column 1 and variance in column 2.
            hoursGrid.Children.Add(_originalHours, 0, 0);
            hoursGrid.Children.Add(_originalHoursLabel, 0, 1);
            hoursGrid.Children.Add(_adjustedHours, 1, 0);
            hoursGrid.Children.Add(_adjustedHoursLabel, 1, 1);
            hoursGrid.Children.Add(_varianceHours, 2, 0);
            hoursGrid.Children.Add(_varianceHoursLabel, 2, 1);

            hoursContentView.Content = hoursGrid;

            View = hoursContentView;
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // All three values are doubles turned into text by DoubleToStringConverter. Each
            // binding gets its own converter instance.
            _originalHours.SetBinding(Label.TextProperty, nameof(AdjustedHoursCellViewModel.OriginalHours), converter: new DoubleToStringConverter());
            _adjustedHours.SetBinding(Label.TextProperty, nameof(AdjustedHoursCellViewModel.AdjustedHours), converter: new DoubleToStringConverter());
            // ShowPlus is set only here, on the variance converter, so the variance formatting can
            // differ from the two absolute hour values.
            _varianceHours.SetBinding(Label.TextProperty, nameof(AdjustedHoursCellViewModel.HoursVariance), converter: new DoubleToStringConverter { ShowPlus = true });
        }
    }
}

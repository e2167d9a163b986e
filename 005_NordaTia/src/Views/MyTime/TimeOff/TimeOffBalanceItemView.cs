/*
 * Shows one time-off balance row: a description of up to two lines on the left, the hours
 * right-aligned in a fixed-width column, and a thin separator along the bottom. Labels are
 * created, styled and bound in the constructor, so the row is ready as soon as it is built.
 * HideSeparator lets a caller drop the bottom line for a given row.
 */
using NordaTia.ViewModels.MyTime;
using Xamarin.Forms;
using Common.UI.Extensions;
using StyleHelper = Common.UI.Extensions.StyleExtensions;
using DeviceHelper = Common.Infrastructure.Extensions.DeviceExtensions;
using NordaTia.CustomControls;
using NordaTia.Resources;
using Common.UI.Views;

namespace NordaTia.Views.MyTime.TimeOff
{
    public class TimeOffBalanceItemView : BaseView<TimeOffBalanceItemViewModel>
    {
        readonly BoxView _separator;

        public TimeOffBalanceItemView()
        {
            HeightRequest = AppResources.Constants.RowHeight;

            // The first column takes whatever width remains, and the second has a device-dependent
            // fixed width. The second row is one unit high and holds only the separator.
            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(16,0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = GridLength.Star },
                    new ColumnDefinition{ Width = TimeColumnWidth }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 1 }
                }
            };

            var descriptionLabel = new Label { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(LabelHorizontalMargin, 0), MaxLines = 2, LineBreakMode = LineBreakMode.TailTruncation };
            grid.Children.Add(descriptionLabel, 0, 0);
            var hoursLabel = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.End, Margin = new Thickness(LabelHorizontalMargin, 0) };

            grid.Children.Add(hoursLabel, 1, 0);
            _separator = new BoxView { BackgroundColor = AppResources.Colors.Background.LightGray };

            // The span runs from column 0 to 2 and from row 1 to 2. That covers both columns of
            // the one-unit bottom row, so the line runs under both the description and the hours.
            grid.Children.Add(_separator, 0, 2, 1, 2);

            descriptionLabel.SetStyle(AppResources.Styles.MyTime.TimeOffBalanceDescriptionLabelStyle);
            hoursLabel.SetStyle(AppResources.Styles.MyTime.TimeOffBalanceHoursLabelStyle);
            descriptionLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Description));
            hoursLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Time));

            this.Content = grid;
        }

        public void HideSeparator()
        {
            _separator.IsVisible = false;
        }

        /// <summary>
        /// Static fields are initialized before any instance constructor runs, so the constructor
        /// can read these even though they are declared below it.
        /// </summary>
        static readonly int TimeColumnWidth = DeviceHelper.OnDevice(70, 105);
        static readonly int LabelHorizontalMargin = DeviceHelper.OnDevice(4, 6);
    }
}

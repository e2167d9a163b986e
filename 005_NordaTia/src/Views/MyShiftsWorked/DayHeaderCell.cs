/*
 * Draws the header row for one day: the formatted shift date on the left and a Review link button
 * on the right, inside a grey frame rounded only at the top. The button's text, enabled state,
 * command and visibility all come from the DayCellViewModel. AddBindings attaches five bindings
 * and RemoveBindings detaches the same five, so the two lists must change together.
 */
using Common.Infrastructure.Converters;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Enums;
using NordaTia.Converters;
using NordaTia.Resources;
using NordaTia.ViewModels.MyShiftsWorked;
using Multilingual = NordaTia.Resources.Multilingual;

using Xamarin.Forms;

namespace NordaTia.Views.MyShiftsWorked
{
    public class DayHeaderCell : BaseCell<DayCellViewModel>
    {
        private Label _dateLabel;
        private ExtendedButton _reviewButton;

        protected override void Initialize()
        {
            base.Initialize();

            _dateLabel = new ExtendedLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Style = AppResources.Styles.Labels.Black15Bold
            };

            // The button starts disabled until the IsEnabled binding supplies a value. The custom
            // disabled text colour gives the grey look it shows once a day is reviewed.
            _reviewButton = new ExtendedButton
            {
                Text = Multilingual.Labels.Review,
                VerticalOptions = LayoutOptions.Start,
                UseCustomDisableTextColor = true,
                DisableTextColor = AppResources.Colors.Text.GrayLabel,
                HorizontalTextAlignment = TextAlignment.End,
                Style = AppResources.Styles.Buttons.Link,
                IsEnabled = false
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // Header height is fixed at 32 device units, and the frame's HeightRequest reuses this
            // value.
            Height = 32.DeviceValue();

            var headerFrame = new ExtendedFrame
            {
                HeightRequest = Height,
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0d),
                BackgroundColor = AppResources.Colors.Background.LightGray,
                CustomCorners = (ViewCorner.TopLeft | ViewCorner.TopRight, AppResources.Constants.HeaderRadius)
            };

            // The star column gives the date all remaining width, and the Auto column is only as
            // wide as the button text.
            var headerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            headerGrid.Children.Add(_dateLabel, 0, 0);
            headerGrid.Children.Add(_reviewButton, 1, 0);

            headerFrame.Content = headerGrid;

            View = headerFrame;
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _dateLabel.SetBinding(Label.TextProperty, nameof(DayCellViewModel.Date), converter: new ShiftDateToStringConverter());

            // IsReviewed drives the text: true shows "Reviewed" and false shows "Review". The same
            // flag, inverted, drives IsEnabled on the next lines, so a reviewed day shows a
            // disabled "Reviewed" link.
            _reviewButton.SetBinding(Button.TextProperty, nameof(DayCellViewModel.IsReviewed), converter: new GenericValueConverter<bool, string>(isReviewed => isReviewed ? Multilingual.Labels.Reviewed : Multilingual.Labels.Review));
            _reviewButton.SetBinding(Button.CommandProperty, nameof(DayCellViewModel.ReviewCommand));
            _reviewButton.SetBinding(VisualElement.IsEnabledProperty, nameof(DayCellViewModel.IsReviewed), converter: new InverseBooleanConverter());
            // Visibility depends only on IsReviewAvailable, independent of the reviewed state.
            _reviewButton.SetBinding(VisualElement.IsVisibleProperty, nameof(DayCellViewModel.IsReviewAvailable));
        }

        /// <summary>
        /// Removes exactly the bindings AddBindings set, matched property by property, so a
        /// recycled cell keeps no links to its previous view model.
        /// </summary>
        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            _dateLabel.RemoveBinding(Label.TextProperty);

            _reviewButton.RemoveBinding(Button.TextProperty);
            _reviewButton.RemoveBinding(VisualElement.IsVisibleProperty);
            _reviewButton.RemoveBinding(VisualElement.IsEnabledProperty);
            _reviewButton.RemoveBinding(Button.CommandProperty);
        }
    }
}

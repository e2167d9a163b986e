/*
 * Builds a tappable row: a title label, an availability indicator and a forward arrow laid out
 * horizontally on a white strip, with a horizontal separator below it in a two-row grid.
 * Initialize creates the controls and ApplyStyles styles the title. SetBindings wires the title,
 * the indicator's colour, border, name and style, and the tap command to properties of
 * AvailabilityTypeRowViewModel.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Xamarin.Forms;
using AppResources = NordaTia.Resources.AppResources;

namespace NordaTia.Views.MyTime.AddAvalability
{
    public class AvailabilityTypeRowView : MyProfile.BaseRowView<NordaTia.ViewModels.MyTime.AddAvalability.AvailabilityTypeRowViewModel>
    {
        private ExtendedLabel _label;
        private AvailabilityTypeView _avalabilityTypeView;

        private Image _arrow;
        /// <summary>
        /// Attached to the white strip only, so taps on the separator row do not fire
        /// SelectedCommand.
        /// </summary>
        private TapGestureRecognizer _tapRecognizer;
        public override void Initialize()
        {
            _tapRecognizer = new TapGestureRecognizer();
            
            _label = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };

            _avalabilityTypeView = new AvailabilityTypeView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            // The indicator is added to the inherited Subviews collection before base.Initialize
            // runs; the label and the arrow are not.
            Subviews.Add(_avalabilityTypeView);

            base.Initialize();

            _arrow = new Image
            {
                HeightRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(10),
                WidthRequest = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(5),
                Source = "forward_arrow",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness
                {
                    Left = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(14)
                }
            };

            // Built after base.Initialize, so the grid copies the row's HeightRequest as it stands
            // at that point. The star row takes whatever height the auto-sized separator row
            // leaves.
            var grid = new Grid
            {
                HeightRequest = HeightRequest,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = new GridLength(1,GridUnitType.Star)
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    }
                }
            };

            // Children sit left to right: the label expands into the free width, pushing the
            // indicator and the arrow to the right end.
            grid.Children.Add(new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice<int>(16, 24),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                GestureRecognizers =
                {
                    _tapRecognizer
                },
                Children =
                {
                    _label,
                    _avalabilityTypeView,
                    _arrow
                }
            }, 0, 0);

            grid.Children.Add(new CustomControls.SeparatorView(CustomControls.SeparatorView.Orientation.Horizontal), 0, 1);

            Content = grid;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _label.SetStyle(AppResources.Styles.MyProfile.ValueEntry);
        }

        public override void SetBindings()
        {
            base.SetBindings();

            // Paths come from nameof, so renaming a view-model property breaks the build instead
            // of silently breaking the binding.
            _label.SetBinding(
                Label.TextProperty,
                nameof(ViewModels.MyTime.AddAvalability.AvailabilityTypeRowViewModel.RowTitle));

            _avalabilityTypeView.SetBinding(AvailabilityTypeView.RoundColorProperty, nameof(NordaTia.ViewModels.MyTime.AddAvalability.AvailabilityTypeRowViewModel.AvalabilityColor));

            _avalabilityTypeView.SetBinding(AvailabilityTypeView.RoundBorderColorProperty, nameof(NordaTia.ViewModels.MyTime.AddAvalability.AvailabilityTypeRowViewModel.BorderColor));

            _avalabilityTypeView.SetBinding(AvailabilityTypeView.NameProperty, nameof(NordaTia.ViewModels.MyTime.AddAvalability.AvailabilityTypeRowViewModel.AvalabilityString));

            _avalabilityTypeView.SetBinding(AvailabilityTypeView.StyleProperty, nameof(NordaTia.ViewModels.MyTime.AddAvalability.AvailabilityTypeRowViewModel.AvailabilytyNameStyle));

            // Tapping the strip executes the row view model's SelectedCommand through this
            // binding; the recognizer has no command otherwise.
            _tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModels.MyTime.AddAvalability.AvailabilityTypeRowViewModel.SelectedCommand));
        }
    }
}

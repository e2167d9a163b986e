/*
 * Shows a white row with a text label on the left and a toggle switch on the right, above a
 * horizontal separator, bound to a RowSwitchViewModel. Initialize creates both controls,
 * BuildLayout arranges them in a two-row grid, ApplyStyles styles the label, and SetBindings ties
 * text, toggle state and enabled state to the view model. When the view model is disabled, the
 * label is dimmed through the opacity converter while the switch follows IsEnabled directly.
 */
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static Common.Resources.AppResources;
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources.Colors;
using static NordaTia.Resources.AppResources.Styles;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;

namespace NordaTia.Views.MyProfile
{
    public class RowSwitchView : BaseRowView<RowSwitchViewModel>
    {
        private ExtendedLabel _label;
        private ExtendedSwitch _switch;

        public override void Initialize()
        {
            base.Initialize();

            // AutomationId uses the runtime type name, so a RowSwitchView gets
            // RowSwitchView__label and a subclass gets its own prefix.
            _label = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = GetType().Name + "__label"
            };

            _switch = new ExtendedSwitch
            {
                VerticalOptions = LayoutOptions.Center,
                OnTintColor = AppColors.MainOrange,
                AutomationId = GetType().Name + "__switch"
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // The star row fills the copied HeightRequest with the label and switch; the auto row
            // takes only the separator's height.
            var layout = new Grid
            {
                HeightRequest = HeightRequest,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };

            // The label's FillAndExpand pushes the switch to the right end of this horizontal
            // stack.
            layout.Children.Add(new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 16.OnDevice(24),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    _label, _switch
                }
            }, 0, 0);

            layout.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 1);

            Content = layout;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _label.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.ValueEntry);
        }

        public override void SetBindings()
        {
            base.SetBindings();

            _label.SetBinding(Label.TextProperty, nameof(RowSwitchViewModel.Text));
            _label.SetBinding(OpacityProperty, nameof(RowSwitchViewModel.IsEnabled), converter: new DisableOpacityConverter());

            // Switch.IsToggled binds two-way by default in Xamarin.Forms, so toggling writes back
            // to IsToggled without an explicit mode.
            _switch.SetBinding(Switch.IsToggledProperty, nameof(RowSwitchViewModel.IsToggled));
            _switch.SetBinding(IsEnabledProperty, nameof(RowSwitchViewModel.IsEnabled));
        }
    }
}

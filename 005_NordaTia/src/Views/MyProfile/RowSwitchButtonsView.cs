/*
 * Shows a row of mutually exclusive buttons inside an orange rounded frame. There is one button
 * per entry of a bound long-to-string dictionary, and the entry whose key equals the bound
 * selected key is highlighted. Initialize creates the frame and the horizontal stack. BuildLayout
 * places the frame above a separator, and AddBindings links both bindable properties and the
 * frame's enabled state to the view model. Property-change notifications drive the rest: a new
 * dictionary rebuilds every button and then recolours them, while a new selected key only
 * recolours. A tap sends the view model's TapCommand with the entry's key as its parameter.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common.Helpers;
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
using Xamarin.Forms.Internals;

namespace NordaTia.Views.MyProfile
{
    public class RowSwitchButtonsView : BaseRowView<RowSwitchButtonsViewModel>
    {
        /// <summary>
        /// Holds the key-to-caption map bound from the view model; any change to it triggers a full
        /// rebuild in OnPropertyChanged.
        /// </summary>
        protected static readonly BindableProperty ButtonsProperty =
            BindingHelper.Create<RowSwitchButtonsView, IDictionary<long, string>>(nameof(Buttons));

        /// <summary>
        /// Key of the highlighted button, compared in UpdateSelection against each button's
        /// CommandParameter.
        /// </summary>
        protected static readonly BindableProperty SelectedButtonProperty =
            BindingHelper.Create<RowSwitchButtonsView, long>(nameof(SelectedButton));

        /// <summary>
        /// Horizontal container whose children alternate button, divider, button; RebuildButtons
        /// clears and refills it.
        /// </summary>
        private StackLayout _buttonsLayout;
        private Frame _frame;

        protected IDictionary<long, string> Buttons
        {
            get => (IDictionary<long, string>) GetValue(ButtonsProperty);
            set => SetValue(ButtonsProperty, value);
        }

        protected long SelectedButton
        {
            get => (long) GetValue(SelectedButtonProperty);
            set => SetValue(SelectedButtonProperty, value);
        }

        public override void Initialize()
        {
            base.Initialize();

            _buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Fill
            };

            // The padding of one separator width lets the orange background show around the
            // buttons as a border. The dividers added in RebuildButtons use the same width and
            // colour, so the inner lines match the edge.
            _frame = new Frame
            {
                Padding = SeparatorView.DefaultSize,
                BackgroundColor = AppColors.MainOrange,
                CornerRadius = (float) SeparatorView.DefaultSize * 2,
                HasShadow = false,
                Content = _buttonsLayout
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // Row 0 takes the remaining height for the frame and row 1 sizes to the bottom
            // separator. The grid copies this view's HeightRequest as it stands when BuildLayout
            // runs.
            var layout = new Grid
            {
                BackgroundColor = Color.White,
                HeightRequest = HeightRequest,
                Padding = new Thickness(
                    Constants.HorizontalPadding,
                    15.OnDevice(23)),
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };

            layout.Children.Add(_frame, 0, 0);
            layout.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 1);

            Content = layout;
        }

        public override void AddBindings()
        {
            base.AddBindings();

            // The frame's opacity and enabled state both follow the view model's IsEnabled, with
            // the converter turning the flag into a dimmed opacity.
            _frame.SetBinding(OpacityProperty, nameof(RowSwitchButtonsViewModel.IsEnabled),
                converter: new DisableOpacityConverter());
            _frame.SetBinding(IsEnabledProperty, nameof(RowSwitchButtonsViewModel.IsEnabled));

            this.SetBinding(ButtonsProperty, nameof(RowSwitchButtonsViewModel.Buttons));
            this.SetBinding(SelectedButtonProperty, nameof(RowSwitchButtonsViewModel.SelectedButton));
        }

        public override void RemoveBindings()
        {
            // Bindings come off in the reverse order of AddBindings, and the base class is unbound
            // last.
            RemoveBinding(SelectedButtonProperty);
            RemoveBinding(ButtonsProperty);

            _frame.RemoveBinding(IsEnabledProperty);
            _frame.RemoveBinding(OpacityProperty);

            base.RemoveBindings();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A new dictionary needs both steps, because RebuildButtons creates every button
            // disabled and UpdateSelection then gives each one its colours and enabled state from
            // SelectedButton.
            if (propertyName == ButtonsProperty.PropertyName)
            {
                RebuildButtons();
                UpdateSelection();

                return;
            }

            // A selection change keeps the existing buttons and only recolours them.
            if (propertyName == SelectedButtonProperty.PropertyName) UpdateSelection();
        }

        private void RebuildButtons()
        {
            _buttonsLayout.Children.Clear();

            var buttons = Buttons;
            // A null map leaves the row empty, since the old children were already cleared above.
            if (buttons == null) return;

            buttons.ForEach(x =>
            {
                // A divider goes before every entry except the first. For three entries the
                // children become button, divider, button, divider, button: five in all.
                if (_buttonsLayout.Children.Count > 0)
                    _buttonsLayout.Children.Add(new BoxView
                    {
                        WidthRequest = SeparatorView.DefaultSize,
                        BackgroundColor = AppColors.MainOrange
                    });

                // Buttons start disabled, and UpdateSelection enables every one except the
                // selected. The key is stored boxed as a long in CommandParameter, which
                // UpdateSelection unboxes to compare. The key also forms the AutomationId, so key
                // 2 gives PreferredMethodButton_2.
                var button = new ExtendedButton
                {
                    WidthRequest = 60,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    UseCustomDisableTextColor = true,
                    Text = x.Value,
                    CommandParameter = x.Key,
                    Command = ViewModel.TapCommand,
                    IsEnabled = false,
                    AutomationId = $"PreferredMethodButton_{x.Key}"
                };
                button.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.SwitchButton);

                _buttonsLayout.Children.Add(button);
            });
        }

        private void UpdateSelection()
        {
            // Dividers are BoxViews and fail the pattern match, so only buttons are recoloured.
            _buttonsLayout.Children.ForEach(x =>
            {
                if (x is ExtendedButton button)
                {
                    // The unboxing cast relies on RebuildButtons having stored the long key as the
                    // parameter.
                    var isSelected = (long)button.CommandParameter == SelectedButton;

                    button.BackgroundColor = isSelected ? AppColors.MainOrange : Color.White;
                    button.TextColor = isSelected ? Color.White : AppColors.MainOrange;

                    // The selected button is disabled, so tapping it again sends no command.
                    // Copying TextColor into DisableTextColor keeps its white-on-orange look while
                    // it is disabled.
                    button.DisableTextColor = button.TextColor;
                    button.IsEnabled = !isSelected;
                }
            });
        }
    }
}

/*
 * Shows a fixed-height row with a name and a time value; tapping the row runs the view model's
 * SelectCommand. While IsSelected is true, an inline time picker and a bottom separator appear
 * beneath the row. The picker's Date binds two-way to the view model's DateTime. Initialize
 * creates every control, BuildLayout stacks the row grid, pickers and separator, and AddBindings
 * wires them, so both depend on Initialize having run first. An error text from the view model
 * overlays the right side of the row.
 */
using System;
using Common.Helpers;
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
    public class RowTimeView : BaseRowView<RowTimeViewModel>
    {
        /// <summary>
        /// Both pickers step minutes by this interval, so 15 gives the choices 00, 15, 30 and 45.
        /// </summary>
        private const int MinuteInterval = 15;
        private ExtendedLabel _nameLabel;
        private ExtendedLabel _timeLabel;
        private ExtendedLabel _errorLabel;
        private TapGestureRecognizer _tapRecognizer;

        private InlineDatePicker _inlineDatePicker;
        private ExtendedTimePicker _timePicker;
        private SeparatorView _pickerBottomSeparator;

        private Grid _grid;

        public RowTimeView()
        {
            // In Xamarin.Forms, -1 means no height request, so the whole view sizes to its content
            // and grows when the picker shows. The fixed row height is set on _grid instead.
            HeightRequest = -1;
        }

        public override void Initialize()
        {
            base.Initialize();

            _nameLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = GetType().Name + "__nameLabel"
            };

            _timeLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = GetType().Name + "__timeLabel"
            };

            // Right-aligned with a margin matching the row padding, because it shares grid cell
            // 0,0 with the name and time labels and overlays them.
            _errorLabel = new ExtendedLabel
            {
                Margin = new Thickness { Right = Constants.HorizontalPadding },
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = GetType().Name + "__errorLabel"
            };

            _inlineDatePicker = new InlineDatePicker
            {
                Mode = InlineDatePicker.DatePickerMode.Time,
                MinuteInterval = MinuteInterval,
                TextColor = Color.Black,
                AutomationId = GetType().Name + "__inlineDatePicker"
            };

            _timePicker = new ExtendedTimePicker
            {
                IsVisible = false,
                MinuteInterval = MinuteInterval,
                AutomationId = GetType().Name + "__timePicker"
            };

            _tapRecognizer = new TapGestureRecognizer();

            // Fixed to RowHeight, so the tappable row keeps its height while the outer stack grows
            // for the picker.
            _grid = new Grid
            {
                HeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };
            // A tap anywhere on the grid, including its separator row, invokes the bound
            // SelectCommand.
            _grid.GestureRecognizers.Add(_tapRecognizer);

            // Hidden at first; its visibility binds to IsSelected together with the inline picker,
            // so both appear as one block.
            _pickerBottomSeparator = new SeparatorView(SeparatorView.Orientation.Horizontal) { IsVisible = false };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            _grid.Children.Add(new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(Constants.HorizontalPadding, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    _nameLabel, _timeLabel
                }
            }, 0, 0);
            _grid.Children.Add(new SeparatorView(SeparatorView.Orientation.Horizontal), 0, 1);

            // Added after the stack into the same cell, so it draws on top of the name and time
            // labels.
            _grid.Children.Add(_errorLabel, 0, 0);

            // Spacing 0 keeps the picker directly under the row's separator.
            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children =
                {
                    _grid,
                    _inlineDatePicker,
                    _timePicker,
                    _pickerBottomSeparator
                }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _nameLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.ValueEntry);
            _timeLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.ValueEntry);
            _errorLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MyProfile.ErrorLabel);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _nameLabel.SetBinding(Label.TextProperty, nameof(RowTimeViewModel.Text));
            _timeLabel.SetBinding(Label.TextProperty, nameof(RowTimeViewModel.TimeString));
            _errorLabel.SetBinding(Label.TextProperty, nameof(RowTimeViewModel.Error));
            // Only the grid is dimmed and disabled; the picker and separator are siblings outside
            // it.
            _grid.SetBinding(OpacityProperty, nameof(RowTimeViewModel.IsEnabled), converter: new DisableOpacityConverter());
            _grid.SetBinding(IsEnabledProperty, nameof(RowTimeViewModel.IsEnabled));
            _tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(RowTimeViewModel.SelectCommand));
            _timeLabel.SetBinding(Label.TextColorProperty, nameof(RowTimeViewModel.LabelColor));

            // TwoWay makes picker changes write DateTime back to the view model rather than only
            // displaying it.
            _inlineDatePicker.SetBinding(InlineDatePicker.DateProperty, nameof(RowTimeViewModel.DateTime), BindingMode.TwoWay);
            _inlineDatePicker.SetBinding(IsVisibleProperty, nameof(RowTimeViewModel.IsSelected));

            _pickerBottomSeparator.SetBinding(IsVisibleProperty, nameof(RowTimeViewModel.IsSelected));
        }

        public override void RemoveBindings()
        {
            // Removes all ten bindings made in AddBindings before the base class unbinds.
            _inlineDatePicker.RemoveBinding(IsVisibleProperty);
            _inlineDatePicker.RemoveBinding(InlineDatePicker.DateProperty);
            _timeLabel.RemoveBinding(Label.TextColorProperty);
            _tapRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _grid.RemoveBinding(IsEnabledProperty);
            _grid.RemoveBinding(OpacityProperty);
            _errorLabel.RemoveBinding(Label.TextProperty);
            _timeLabel.RemoveBinding(Label.TextProperty);
            _nameLabel.RemoveBinding(Label.TextProperty);
            _pickerBottomSeparator.RemoveBinding(IsVisibleProperty);

            base.RemoveBindings();
        }
    }
}

/*
 * Shows one row of available-shift details: a wrapped name label in a fixed-width middle column
 * between two tappable value labels, with a single centered value label below that grid. The
 * IsVisibleOnlyOneValue flag picks the layout: when true the centered label shows and both side
 * labels hide, and when false the reverse. Initialize creates the controls and BuildLayout places
 * them. ApplyStyles styles them, AddBindings binds them to the row's view model, and
 * RemoveBindings detaches the same bindings. Each later step reads the fields that Initialize
 * fills, so those steps would fail on null fields if Initialize had not run first.
 */
using Common.Infrastructure.Converters;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.ViewModels.AvailableShiftDetails;
using NordaTia.Resources;
using Xamarin.Forms;
namespace NordaTia.Views.AvailableShiftDetails
{
    /// <summary>
    /// Bindings name properties of the view model type argument through nameof, so renaming one of
    /// its properties updates the binding paths at compile time.
    /// </summary>
    public class AvailableShiftInfoItemView : ModeledBaseView<AvailableShiftInfoItemViewModel>
    {
        private ExtendedLabel _nameLabel;
        private ExtendedLabel _leftValueLabel;
        private ExtendedLabel _rightValueLabel;
        private ExtendedLabel _valueLabel;
        /// <summary>
        /// The recognizers are kept as fields because AddBindings and RemoveBindings bind their
        /// Command after the labels that own them were built.
        /// </summary>
        private TapGestureRecognizer _leftValueTapGestureRecognizer;
        private TapGestureRecognizer _rightValueTapGestureRecognizer;
        public AvailableShiftInfoItemView() { }
        public override void Initialize()
        {
            base.Initialize();
            // The name may wrap to three rows inside the narrow middle column, while the side
            // values truncate at the tail instead.
            _nameLabel = new ExtendedLabel
            {
                MaxRowsCount = 3,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = this.GetType().Name + "__nameLabel"
            };
            // It is created before its label so the label's collection initializer can attach it,
            // and it takes the row's binding context through that label.
            _leftValueTapGestureRecognizer = new TapGestureRecognizer();
            _leftValueLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MaxRowsCount = 3,
                GestureRecognizers = { _leftValueTapGestureRecognizer },
                LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = this.GetType().Name + "__leftValueLabel"
            };
            // It starts hidden so the single-value label stays out of the layout until the
            // IsVisibleOnlyOneValue binding turns it on.
            _valueLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false,
                HorizontalTextAlignment = TextAlignment.Center,
                MaxRowsCount = 3,
                LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = this.GetType().Name + "__valueLabel"
            };
            _rightValueTapGestureRecognizer = new TapGestureRecognizer();
            _rightValueLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                MaxRowsCount = 3,
                GestureRecognizers = { _rightValueTapGestureRecognizer },
                LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = this.GetType().Name + "__rightValueLabel"
            };
        }
        public override void BuildLayout()
        {
            base.BuildLayout();
            // The three-column grid and the single-value label are stacked vertically, so
            // switching modes moves the text to a different row instead of reusing a side label.
            Content = new StackLayout
            {
                Children =
                {
                    new Grid
                    {
                        // The two side columns split the leftover width equally, one star each,
                        // around a middle column whose width comes from 90.OnDevice(120), so the
                        // name stays centered however long the values are.
                        ColumnSpacing = 10,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition{ Width = new GridLength(90.OnDevice(120), GridUnitType.Absolute) },
                            new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                        },
                        Children =
                        {
                            {_leftValueLabel, 0, 0},
                            {_nameLabel, 1, 0},
                            {_rightValueLabel, 2, 0}
                        }
                    },
                    _valueLabel
                }
            };
        }
        public override void ApplyStyles()
        {
            base.ApplyStyles();
            // The name gets the info label style, and all three value labels share the value
            // style.
            _nameLabel.SetStyle(AppResources.Styles.ShiftDetails.InfoLabel);
            _leftValueLabel.SetStyle(AppResources.Styles.ShiftDetails.InfoValue);
            _rightValueLabel.SetStyle(AppResources.Styles.ShiftDetails.InfoValue);
            _valueLabel.SetStyle(AppResources.Styles.ShiftDetails.InfoValue);
        }
        public override void AddBindings()
        {
            base.AddBindings();
            // One inverse converter serves both side labels: IsVisibleOnlyOneValue true gives them
            // IsVisible false. The centered label binds the same flag unconverted, so exactly one
            // of the two layouts shows.
            var boolVisibleConverter = new InverseBooleanConverter();
            _ = _nameLabel.SetBinding(Label.TextProperty, nameof(AvailableShiftInfoItemViewModel.Label));
            _ = _leftValueLabel.SetBinding(Label.TextProperty, nameof(AvailableShiftInfoItemViewModel.Value));
            _ = _leftValueLabel.SetBinding(Label.IsVisibleProperty, nameof(AvailableShiftInfoItemViewModel.IsVisibleOnlyOneValue), converter: boolVisibleConverter);
            // Each side value takes its text colour from its own view model property, so left and
            // right can differ.
            _ = _leftValueLabel.SetBinding(Label.TextColorProperty, nameof(AvailableShiftInfoItemViewModel.ValueColor));
            // Tapping the left value runs Command and tapping the right one runs SecondCommand;
            // the centered label has no recognizer, so nothing can be tapped in single-value mode.
            _ = _leftValueTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AvailableShiftInfoItemViewModel.Command));
            _ = _valueLabel.SetBinding(Label.TextProperty, nameof(AvailableShiftInfoItemViewModel.Value));
            _ = _valueLabel.SetBinding(Label.IsVisibleProperty, nameof(AvailableShiftInfoItemViewModel.IsVisibleOnlyOneValue));
            _ = _rightValueLabel.SetBinding(Label.TextProperty, nameof(AvailableShiftInfoItemViewModel.SecondValue));
            _ = _rightValueLabel.SetBinding(Label.IsVisibleProperty, nameof(AvailableShiftInfoItemViewModel.IsVisibleOnlyOneValue), converter: boolVisibleConverter);
            _ = _rightValueLabel.SetBinding(Label.TextColorProperty, nameof(AvailableShiftInfoItemViewModel.SecondValueColor));
            _ = _rightValueTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AvailableShiftInfoItemViewModel.SecondCommand));
            // IsSeparatedFromNext true gives Bottom = 16.OnDevice(24) and false gives 0, and the
            // other sides of the margin stay zero.
            _ = this.SetBinding(
                MarginProperty,
                nameof(AvailableShiftInfoItemViewModel.IsSeparatedFromNext),
                converter: new GenericValueConverter<bool, Thickness>(isSeparated => new Thickness { Bottom = isSeparated ? 16.OnDevice(24) : 0 }));
        }
        public override void RemoveBindings()
        {
            // Bindings come off in the reverse of the order AddBindings set them, and the base
            // call comes last, mirroring AddBindings, which calls the base first.
            RemoveBinding(MarginProperty);
            _rightValueTapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _rightValueLabel.RemoveBinding(Label.TextColorProperty);
            _rightValueLabel.RemoveBinding(Label.IsVisibleProperty);
            _rightValueLabel.RemoveBinding(Label.TextProperty);
            _valueLabel.RemoveBinding(Label.IsVisibleProperty);
            _valueLabel.RemoveBinding(Label.TextProperty);
            _leftValueTapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _leftValueLabel.RemoveBinding(Label.TextColorProperty);
            _leftValueLabel.RemoveBinding(Label.IsVisibleProperty);
            _leftValueLabel.RemoveBinding(Label.TextProperty);
            _nameLabel.RemoveBinding(Label.TextProperty);
            base.RemoveBindings();
        }
    }
}

/*
 * Renders one row of a shift comparison. In two-value mode the first value is left-aligned, a
 * caption sits in the middle and a second value is right-aligned. In single-value mode one value
 * is centred on a second row and the side values are hidden. IsSingleValue switches visibility
 * between the modes, and IsHighlighted, bound from the view model, restyles the caption and side
 * values in bold black through OnPropertyChanged. Each binding added in AddBindings is removed in
 * RemoveBindings.
 */
using Common.Helpers;
using Common.Infrastructure.Converters;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.Resources;
using NordaTia.ViewModels.MyShiftsWorked;
using Multilingual = NordaTia.Resources.Multilingual;

using Xamarin.Forms;

namespace NordaTia.Views.MyShiftsWorked
{
    public class DualShiftInfoItemView : BaseView<DualShiftInfoItemViewModel>
    {
        /// <summary>
        /// Defaults to false, so rows are drawn unhighlighted until the binding supplies true.
        /// </summary>
        private static readonly BindableProperty IsHighlightedProperty = BindingHelper.Create<DualShiftInfoView, bool>(nameof(IsHighlighted), false);

        private Label _label;
        private Label _firstValueLabel;
        private Label _secondValueLabel;
        private Label _singleValueLabel;

        public bool IsHighlighted
        {
            get => (bool)GetValue(IsHighlightedProperty);
            set => SetValue(IsHighlightedProperty, value);
        }

        public override void Initialize()
        {
            base.Initialize();

            _label = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Start,
                Style = AppResources.Styles.Labels.Gray11Bold
            };
            // MaxRowsCount 0 together with WordWrap lets long values wrap onto as many lines as
            // they need.
            _firstValueLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxRowsCount = 0,
                Style = AppResources.Styles.Labels.Black14
            };
            _secondValueLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxRowsCount = 0,
                Style = AppResources.Styles.Labels.Black14
            };
            _singleValueLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxRowsCount = 0,
                Style = AppResources.Styles.Labels.Black14
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // The outer columns are star-sized and the caption column is Auto, so the caption
            // stays centred and each value takes half of the remaining width.
            Content = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children =
                {
                    { _firstValueLabel, 0, 0 },
                    { _label, 1, 0 },
                    { _secondValueLabel, 2, 0 },

                    { _singleValueLabel, 0, 3, 1, 2 }
                }
            };
        }

        public override void AddBindings()
        {
            base.AddBindings();

            // The first and single labels show the same Value. IsSingleValue decides which of them
            // is visible.
            _firstValueLabel.SetBinding(Label.TextProperty, nameof(DualShiftInfoItemViewModel.Value));
            _firstValueLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(DualShiftInfoItemViewModel.IsSingleValue), converter: new InverseBooleanConverter());

            _label.SetBinding(Label.TextProperty, nameof(DualShiftInfoItemViewModel.Label));
            // In two-value mode the caption is moved down 3 device units. In single-value mode its
            // margin is zero.
            _label.SetBinding(View.MarginProperty, nameof(DualShiftInfoItemViewModel.IsSingleValue), converter: new GenericValueConverter<bool, Thickness>(isSingle => isSingle ? 0d : new Thickness { Top = 3.DeviceValue() }));
            _secondValueLabel.SetBinding(Label.TextProperty, nameof(DualShiftInfoItemViewModel.SecondValue));
            _secondValueLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(DualShiftInfoItemViewModel.IsSingleValue), converter: new InverseBooleanConverter());
            _singleValueLabel.SetBinding(Label.TextProperty, nameof(DualShiftInfoItemViewModel.Value));
            _singleValueLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(DualShiftInfoItemViewModel.IsSingleValue));

            // The path is evaluated against the binding context, so this reads the view model's
            // IsHighlighted into this view's property and triggers the restyle in
            // OnPropertyChanged.
            this.SetBinding(IsHighlightedProperty, nameof(IsHighlighted));

            // When IsSeparatedFromNext is true, the bottom margin is 16.OnDevice(24); when it is
            // false, the bottom margin is zero.
            this.SetBinding(View.MarginProperty, nameof(DualShiftInfoItemViewModel.IsSeparatedFromNext), converter: new GenericValueConverter<bool, Thickness>(isSeparated => new Thickness
            {
                Bottom = isSeparated ? 16.OnDevice(24) : 0
            }));
        }

        public override void RemoveBindings()
        {
            base.RemoveBindings();

            _firstValueLabel.RemoveBinding(Label.TextProperty);
            _firstValueLabel.RemoveBinding(VisualElement.IsVisibleProperty);

            _label.RemoveBinding(Label.TextProperty);
            _label.RemoveBinding(View.MarginProperty);
            _secondValueLabel.RemoveBinding(Label.TextProperty);
            _secondValueLabel.RemoveBinding(VisualElement.IsVisibleProperty);

            _singleValueLabel.RemoveBinding(Label.TextProperty);
            _singleValueLabel.RemoveBinding(VisualElement.IsVisibleProperty);

            RemoveBinding(IsHighlightedProperty);
            RemoveBinding(View.MarginProperty);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only the caption and the two side value labels are restyled. True gives bold black
            // styles, and false restores the regular black values and grey caption.
            if (propertyName == IsHighlightedProperty.PropertyName)
            {
                _firstValueLabel.SetStyle(IsHighlighted ? AppResources.Styles.Labels.Black14Bold : AppResources.Styles.Labels.Black14);
                _label.SetStyle(IsHighlighted ? AppResources.Styles.Labels.Black11Bold : AppResources.Styles.Labels.Gray11Bold);
                _secondValueLabel.SetStyle(IsHighlighted ? AppResources.Styles.Labels.Black14Bold : AppResources.Styles.Labels.Black14);
            }
        }
    }
}

/*
 * Wraps a RowDateTimePickerView and binds each of its properties to a RowDateTimeViewModel. The
 * view model drives the row's label, time text, error, enabled state and tap command. It also
 * drives the picker's visibility, date range, mode and minute interval. Only the picked date flows
 * back, through a two-way binding on the inner DatePicker itself. The wrapper's own visibility
 * follows the view model's IsVisible.
 */
using System;
using Common.UI.CustomControls;
using Common.UI.Converters;
using Common.UI.Views;
using NordaTia.ViewModels.MyTime.TimeOffRequest;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.TimeOffRequest
{
    public class TimeOffRequestDateTimeLayoutView : BaseView<RowDateTimeViewModel>
    {
        private RowDateTimePickerView _rowDateTimePickerView;

        public override void Initialize()
        {
            // false equals the property's default, so this assignment raises no change
            // notification in the child.
            _rowDateTimePickerView = new RowDateTimePickerView
            {
                DatePickerIsVisible = false
            };

            Subviews.Add(_rowDateTimePickerView);

            base.Initialize();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            Content = _rowDateTimePickerView;
        }

        public override void SetBindings()
        {
            base.SetBindings();
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.NameProperty, nameof(RowDateTimeViewModel.Text));
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.TimeStringProperty, nameof(RowDateTimeViewModel.TimeString));
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.ErrorProperty, nameof(RowDateTimeViewModel.Error));
            // IsEnabled feeds two properties. Through DisableOpacityConverter it sets the row's
            // opacity, and directly it enables or disables the row grid.
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.ContainerOpacityProperty, nameof(RowDateTimeViewModel.IsEnabled), converter: new DisableOpacityConverter());
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.IsContainerEnabledProperty, nameof(RowDateTimeViewModel.IsEnabled));
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.SelectCommandProperty, nameof(RowDateTimeViewModel.SelectCommand));
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.TimeColorProperty, nameof(RowDateTimeViewModel.LabelColor));
            // This binding sits on the inner picker rather than on a property of the row view, and
            // it is two-way. A date the user picks is written back to
            // RowDateTimeViewModel.DateTime. DatePicker must already have been created by the
            // child's Initialize.
            _rowDateTimePickerView.DatePicker.SetBinding(InlineDatePicker.DateProperty, nameof(RowDateTimeViewModel.DateTime), BindingMode.TwoWay);
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.MinimumDateProperty, nameof(RowDateTimeViewModel.MinimumDate));
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.MaximumDateProperty, nameof(RowDateTimeViewModel.MaximumDate));
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.DatePickeModeProperty, nameof(RowDateTimeViewModel.DatePickerMode));
            // IsSelected unfolds the picker and its separator beneath the row, and clearing it
            // folds them away again.
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.DatePickerIsVisibleProperty, nameof(RowDateTimeViewModel.IsSelected));
            _rowDateTimePickerView.SetBinding(RowDateTimePickerView.MinuteIntervalProperty, nameof(RowDateTimeViewModel.MinuteInterval));
            this.SetBinding(VisualElement.IsVisibleProperty, nameof(RowDateTimeViewModel.IsVisible));
        }
    }
}

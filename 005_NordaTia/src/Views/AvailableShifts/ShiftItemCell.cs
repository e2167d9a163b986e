/*
 * Shows an available shift as a list cell. Its title badge appears when the view model has a
 * message, and its time separator is colored and inset by the shift's request type. The request
 * type reaches the cell through its own bindable property, which AddBindings binds to the model.
 * OnPropertyChanged restyles the separator each time that value changes.
 */
using Common.Helpers;
using Common.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources.Colors;
using NordaTia.ViewModels.AvailableShifts;
using NordaTia.Views.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.Views.AvailableShifts
{
    public class ShiftItemCell : ShiftItemCellGeneric<ShiftItemViewModel>
    {
        #region Bindable Properties

        /// <summary>
        /// Defaults to Unknown. A bindable property raises a change only when its value differs, so
        /// a bound Unknown leaves the separator as the base class styled it.
        /// </summary>
        public static readonly BindableProperty ShiftRequestTypeProperty = BindingHelper.Create<ShiftItemCell, ShiftRequestType>(nameof(ShiftRequestType), ShiftRequestType.Unknown);

        #endregion

        #region Properties

        public ShiftRequestType ShiftRequestType
        {
            get => (ShiftRequestType)GetValue(ShiftRequestTypeProperty);
            set => SetValue(ShiftRequestTypeProperty, value);
        }

        #endregion

        protected override void Initialize()
        {
            base.Initialize();

            TitleBadge.Source = ImageSource.FromFile("shift_message");
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            TitleBadge.SetBinding(IsVisibleProperty, nameof(ViewModel.HasMessage));
            // nameof yields only the last segment, so the Model prefix is what makes the path
            // reach the nested model property.
            this.SetBinding(ShiftRequestTypeProperty, "Model." + nameof(ViewModel.Model.ShiftRequestType));
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            RemoveBinding(ShiftRequestTypeProperty);
            TitleBadge.RemoveBinding(IsVisibleProperty);
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            TimeSeparator.WidthRequest = 3.OnDevice(5);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ShiftRequestTypeProperty.PropertyName)
            {
                // Swap gets a top and bottom margin of SeparatorPadding, no side margin, and blue.
                // Every other type, Unknown included, gets zero margin and green.
                TimeSeparator.Margin = ShiftRequestType == ShiftRequestType.Swap ? new Thickness(0, NordaTia.Resources.AppResources.Constants.SeparatorPadding) : 0;
                TimeSeparator.Color = ShiftRequestType == ShiftRequestType.Swap ? AppColors.Blue : AppColors.Green;
            }
        }
    }
}

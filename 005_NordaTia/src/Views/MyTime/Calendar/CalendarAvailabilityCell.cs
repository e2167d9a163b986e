/*
 * Shows one availability entry of the calendar as a row with the availability text and a pending
 * marker. The view model's AvailabilityType is bound to a private bindable property on the cell.
 * OnPropertyChanged turns each change of that property into the label text, the separator color
 * and the pending marker's visibility. Initialize must run before BuildLayout, which places the
 * labels that Initialize creates.
 */
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyTime.Calendar;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.Calendar
{
    public class CalendarAvailabilityCell : BaseMyTimeCell<CalendarAvailabilityItemViewModel>
    {
        #region Properties, Indexers

        /// <summary>
        /// Private bindable property that exists only so the binding in AddBindings can push the
        /// view model's value into the cell; it starts at AvailabilityType.Default.
        /// </summary>
        private static readonly BindableProperty AvailabilityTypeProperty = BindingHelper.Create<CalendarAvailabilityCell, AvailabilityType>(nameof(AvailabilityType), AvailabilityType.Default);
        private AvailabilityType AvailabilityType
        {
            get { return (AvailabilityType)GetValue(AvailabilityTypeProperty); }
            set { SetValue(AvailabilityTypeProperty, value); }
        }

        private Label _textLabel;
        private Label _pendingLabel;

        #endregion


        #region Methods

        #region Protected

        protected override void Initialize()
        {
            base.Initialize();

            _textLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = Styles.Labels.Black15Bold
            };

            // The pending text is fixed when the label is created; only its visibility changes
            // later.
            _pendingLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = AppResources.Constants.HorizontalPadding,
                Text = RequestStatus.Pending.ToUIString(),
                Style = Styles.Labels.Gray13Light
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Height = 60.DeviceValue();

            View = new StackLayout
            {
                HeightRequest = Height,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    _textLabel,
                    _pendingLabel
                }
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // The source path is the view model's property of the same name, resolved against the
            // cell's binding context.
            this.SetBinding(AvailabilityTypeProperty, nameof(AvailabilityType));
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            // Only the cell's own property binding is removed here; the base class handles
            // whatever it added.
            RemoveBinding(AvailabilityTypeProperty);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // All three visible parts come from this one value. For example, PreferredPending sets
            // the text and separator from that value and shows the pending label, while a
            // non-pending value such as Default hides it.
            if (propertyName == AvailabilityTypeProperty.PropertyName)
            {
                _textLabel.Text = AvailabilityType.ToUIString();
                SeparatorColor = AvailabilityType.GetSeparatorColor();
                _pendingLabel.IsVisible = AvailabilityType == AvailabilityType.AvailablePending ||
                                          AvailabilityType == AvailabilityType.NotAvailablePending ||
                                          AvailabilityType == AvailabilityType.PreferredPending;
            }
        }

        #endregion

        #endregion
    }
}

/*
 * Shows one default availability entry as a row with the type's display name and, for the three
 * pending types, a gray pending tag on the right. The type arrives through a private bindable
 * property bound to the view model's AvailabilityType. OnPropertyChanged watches that property and
 * refreshes the label text, the separator colour and the tag's visibility each time the bound
 * value changes.
 */
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyTime.Availability;
using NordaTia.Views.MyTime.Calendar;
using Xamarin.Forms;
using static Xamarin.Forms.LayoutOptions;

namespace NordaTia.Views.MyTime.Availability
{
    public class AvailabilityItemCell : BaseMyTimeCell<DefaultAvailabilityItemViewModel>
    {
        #region Bindable Properties
        /// <summary>
        /// Starts at AvailabilityType.Default; its PropertyName is the key OnPropertyChanged
        /// compares against to detect a new type.
        /// </summary>
        private static readonly BindableProperty AvailabilityTypeProperty = BindingHelper.Create<CalendarAvailabilityCell, AvailabilityType>(nameof(AvailabilityType), AvailabilityType.Default);

        AvailabilityType AvailabilityType
        {
            get => (AvailabilityType)GetValue(AvailabilityTypeProperty);
            set => SetValue(AvailabilityTypeProperty, value);
        }
        #endregion

        Label _textLabel;
        Label _pendingLabel;

        protected override void Initialize()
        {
            base.Initialize();

            _textLabel = new ExtendedLabel
            {
                VerticalOptions = Center,
                HorizontalOptions = StartAndExpand,
                Style = Styles.Labels.Black15Bold
            };

            // The tag text is fixed once here from RequestStatus.Pending; later only its
            // visibility changes.
            _pendingLabel = new ExtendedLabel
            {
                VerticalOptions = Center,
                Margin = Common.Resources.AppResources.Constants.HorizontalPadding,
                Text = RequestStatus.Pending.ToUIString(),
                Style = Styles.Labels.Gray13Light
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            // DeviceValue(60) scales the row height per device, and the stack's HeightRequest
            // reuses it. The text label's StartAndExpand pushes the tag to the right end.
            Height = DeviceExtensions.DeviceValue(60);

            View = new StackLayout
            {
                HeightRequest = Height,
                Orientation = StackOrientation.Horizontal,
                Children = { _textLabel, _pendingLabel },
            };
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            this.SetBinding(AvailabilityTypeProperty, nameof(AvailabilityType));
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == AvailabilityTypeProperty.PropertyName)
            {
                _textLabel.Text = AvailabilityType.ToUIString();
                SeparatorColor = AvailabilityType.GetSeparatorColor();
                // Any of the three pending types shows the tag; every other type, Default
                // included, hides it.
                _pendingLabel.IsVisible = AvailabilityType == AvailabilityType.AvailablePending ||
                                         AvailabilityType == AvailabilityType.NotAvailablePending ||
                                         AvailabilityType == AvailabilityType.PreferredPending;
            }
        }
    }
}

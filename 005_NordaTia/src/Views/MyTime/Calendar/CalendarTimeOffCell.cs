/*
 * Shows one time-off request in the calendar as a row, with its start and end dates stacked on the
 * left and a gray pending tag on the right. Dates come from TimeOffItemViewModel through
 * converters set in AddBindings, and RemoveBindings undoes each of those bindings one for one. The
 * request status flows through a private bindable property, and OnPropertyChanged uses it to
 * colour the separator and to show the tag only for pending requests.
 */
using System;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.UI.Converters;
using Common.UI.CustomControls;
using NordaTia.ViewModels.MyTime;
using Xamarin.Forms;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;

namespace NordaTia.Views.MyTime.Calendar
{
    public class CalendarTimeOffCell : BaseMyTimeCell<TimeOffItemViewModel>
    {
        #region Bindable Properties
        /// <summary>
        /// Starts at RequestStatus.Default; its PropertyName is the key OnPropertyChanged compares
        /// against.
        /// </summary>
        private static readonly BindableProperty RequestStatusProperty = BindingHelper.Create<CalendarAvailabilityCell, RequestStatus>(nameof(RequestStatus), RequestStatus.Default);

        RequestStatus RequestStatus
        {
            get => (RequestStatus)GetValue(RequestStatusProperty);
            set => SetValue(RequestStatusProperty, value);
        }
        #endregion

        Label _startDateLabel;
        Label _endDateLabel;
        Label _pendingLabel;

        protected override void Initialize()
        {
            base.Initialize();

            _startDateLabel = new ExtendedLabel { Style = Styles.Labels.Black15Light };
            _endDateLabel = new ExtendedLabel { Style = Styles.Labels.Black15Light };

            _pendingLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = Common.Resources.AppResources.Constants.HorizontalPadding,
                Text = RequestStatus.Pending.ToUIString(),
                Style = Styles.Labels.Gray13Light
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            Height = DeviceExtensions.DeviceValue(60);

            View = new StackLayout
            {
                HeightRequest = Height,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        // The inner stack has no spacing, so the two date lines sit tight.
                        // StartAndExpand lets it take the free width, which leaves the tag at the
                        // right.
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Spacing = 0,
                        Children = { _startDateLabel, _endDateLabel }
                    },
                    _pendingLabel
                }
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // Each date renders as the abbreviated day name, a space, then the culture's short
            // date, so under an English culture a Monday starts with "Mon".
            _startDateLabel.SetBinding(Label.TextProperty, nameof(TimeOffItemViewModel.StartDate), converter: new GenericValueConverter<DateTime, string>(date => $"{date:ddd} {date:d}"));
            // Hidden when StartDate equals the view model's EndDate, comparing full DateTime
            // values including time. A null EndDate never compares equal, so the start stays
            // visible. EndDate is read only when this converter runs, which happens when
            // StartDate's binding updates, not when EndDate changes.
            _startDateLabel.SetBinding(IsVisibleProperty, nameof(TimeOffItemViewModel.StartDate), converter: new GenericValueConverter<DateTime, bool>(d => d != ViewModel.EndDate));

            // The null check makes a missing end date give null text; without it, interpolating
            // null would leave a lone space.
            var endDateConverter = new GenericValueConverter<DateTime?, string>(date =>
            {
                if (!date.HasValue)
                    return null;

                return $"{date:ddd} {date:d}";
            });

            _endDateLabel.SetBinding(Label.TextProperty, nameof(TimeOffItemViewModel.EndDate), converter: endDateConverter);
            // Shown whenever an end date exists, so a one-day request keeps this label while the
            // start label hides.
            _endDateLabel.SetBinding(IsVisibleProperty, nameof(TimeOffItemViewModel.EndDate), converter: new GenericValueConverter<DateTime?, bool>(d => d.HasValue));
            this.SetBinding(RequestStatusProperty, nameof(TimeOffItemViewModel.RequestStatus));
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            // Removal mirrors AddBindings binding for binding, including the status binding on the
            // cell itself.
            _startDateLabel.RemoveBinding(Label.TextProperty);
            _startDateLabel.RemoveBinding(IsVisibleProperty);

            _endDateLabel.RemoveBinding(Label.TextProperty);
            _endDateLabel.RemoveBinding(IsVisibleProperty);

            RemoveBinding(RequestStatusProperty);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == RequestStatusProperty.PropertyName)
            {
                // The separator colour comes from the status through GetColor.
                SeparatorColor = RequestStatus.GetColor();
                _pendingLabel.IsVisible = RequestStatus == RequestStatus.Pending;
            }
        }
    }
}

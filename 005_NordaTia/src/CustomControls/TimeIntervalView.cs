/*
 * Shows a shift's start and end times stacked in two halves of an absolute layout, or a single
 * centered "all day" label in their place. Three bindable properties drive it, and
 * OnPropertyChanged rewrites the labels whenever one of them changes. OnBindingContextChanged
 * re-renders both times when the current culture's short-time pattern differs from the one last
 * seen, which _timeFormat remembers.
 */
using System;
using System.Globalization;
using NordaTia.Infrastructure.Extensions;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;
using Label = Common.UI.CustomControls.ExtendedLabel;

namespace NordaTia.CustomControls
    {
    public class TimeIntervalView : AbsoluteLayout
        {
        public static readonly BindableProperty StartTimeProperty = Common.Helpers.BindingHelper.Create<TimeIntervalView, TimeSpan?>(nameof(StartTime), default( TimeSpan? ));

        public static readonly BindableProperty EndTimeProperty = Common.Helpers.BindingHelper.Create<TimeIntervalView, TimeSpan?>(nameof(EndTime), default( TimeSpan? ));

        public static readonly BindableProperty IsAllDayProperty = Common.Helpers.BindingHelper.Create<TimeIntervalView, bool>(nameof(IsAllDay), default( bool ));

        private readonly Label _startTimeLabel;
        private readonly Label _endTimeLabel;
        private readonly Label _allDayLabel;

        /// <summary>
        /// Starts as null, so the first binding-context change always re-renders the times.
        /// </summary>
        private string _timeFormat;

        public TimeIntervalView()
            {
            _startTimeLabel = new Label() { Style = Styles.Labels.Black15Light };
            _endTimeLabel = new Label() { Style = Styles.Labels.Black15Light };
            _allDayLabel = new Label() { Text = Labels.AllDay, IsVisible = false, Style = Styles.Labels.Black15Light };

            // With AbsoluteLayoutFlags.All, every rectangle value is proportional: full width and
            // half height. A y of 0 puts the label at the top, 1 puts it flush with the bottom,
            // and 0.5 centers it.
            Children.Add(_startTimeLabel, new Rectangle(0, 0, 1, 0.5), AbsoluteLayoutFlags.All);
            Children.Add(_endTimeLabel, new Rectangle(0, 1, 1, 0.5), AbsoluteLayoutFlags.All);
            Children.Add(_allDayLabel, new Rectangle(0, 0.5, 1, 0.5), AbsoluteLayoutFlags.All);
            }

        public TimeSpan? StartTime
            {
            get => ( TimeSpan? ) GetValue(StartTimeProperty);
            set => SetValue(StartTimeProperty, value);
            }

        public TimeSpan? EndTime
            {
            get => ( TimeSpan? ) GetValue(EndTimeProperty);
            set => SetValue(EndTimeProperty, value);
            }

        public bool IsAllDay
            {
            get => ( bool ) GetValue(IsAllDayProperty);
            set => SetValue(IsAllDayProperty, value);
            }

        protected override void OnPropertyChanged(string propertyName = null)
            {
            base.OnPropertyChanged(propertyName);

            if ( propertyName == StartTimeProperty.PropertyName )
                {
                // When IsAllDay is already true, a new start time is stored but not shown.
                _startTimeLabel.Text = IsAllDay ? string.Empty : StartTime?.ToShortTimeString();
                }
            else if ( propertyName == EndTimeProperty.PropertyName )
                {
                // Follows the same rule as the start label, so it stays blank while all-day is on.
                _endTimeLabel.Text = IsAllDay ? string.Empty : EndTime?.ToShortTimeString();
                }
            else if ( propertyName == IsAllDayProperty.PropertyName )
                {
                // When all-day is turned off, the texts are rebuilt from the stored times, because
                // earlier time changes may have left them blank.
                if ( IsAllDay )
                    {
                    _startTimeLabel.Text = string.Empty;
                    _endTimeLabel.Text = string.Empty;
                    }
                else
                    {
                    _startTimeLabel.Text = StartTime?.ToShortTimeString();
                    _endTimeLabel.Text = EndTime?.ToShortTimeString();
                    }

                // Visibility changes only here, so the all-day label and the time labels are never
                // visible together.
                _startTimeLabel.IsVisible = !IsAllDay;
                _endTimeLabel.IsVisible = !IsAllDay;
                _allDayLabel.IsVisible = IsAllDay;
                }
            }

        protected override void OnBindingContextChanged()
            {
            base.OnBindingContextChanged();

            // Compares the current culture's short-time pattern with the one last applied, which
            // covers culture changes made while the view exists.
            var timeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern != _timeFormat;
            if ( timeFormat )
                {
                _timeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

                // Both time labels are rebuilt from the current values in the new format.
                _startTimeLabel.Text = IsAllDay ? string.Empty : StartTime?.ToShortTimeString();
                _endTimeLabel.Text = IsAllDay ? string.Empty : EndTime?.ToShortTimeString();
                }
            }
        }
    }

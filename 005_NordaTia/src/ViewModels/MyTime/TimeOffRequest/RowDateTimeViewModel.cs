/*
 * Bindable state for one date or time row: label text, selection, error, limits, picker mode and
 * the chosen DateTime. Changing DateTime refreshes TimeString and runs ChangedCommand. Changing
 * IsSelected notifies LabelColor and runs UnselectAction, which lets a parent coordinate several
 * rows. TimeString formats the value by picker mode and the device's 24-hour setting.
 */
using Autofac;
using AutoMapper;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.UI.CustomControls;
using NordaTia.ViewModels.MyProfile;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyTime.TimeOffRequest
{
    public class RowDateTimeViewModel : BaseRowViewModel
    {
        private string _text;
        private string _error;
        private bool _isSelected;
        private ICommand _changedCommand;
        private ICommand _selectCommand;
        private InlineDatePicker.DatePickerMode _datePickerMode;
        private DateTime _dateTime;
        private DateTime _minimumDate;
        private DateTime _maximumDate;
        private int _minuteInterval;

        public new bool IsEnabled
        {
            get => base.IsEnabled;

            set
            {
                base.IsEnabled = value;
                // Disabling the row also clears its selection; enabling it leaves the selection as
                // it was.
                IsSelected = IsEnabled && IsSelected;
            }
        }

        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                if (SetProperty(ref _isSelected, value))
                {
                    OnPropertyChanged(nameof(LabelColor));
                    // Runs on every real change, selecting and deselecting alike, with this row as
                    // the argument.
                    UnselectAction?.Invoke(this);
                }
            }
        }

        public DateTime MinimumDate
        {
            get => _minimumDate;
            set => SetProperty(ref _minimumDate, value);
        }

        public DateTime MaximumDate
        {
            get => _maximumDate;
            set => SetProperty(ref _maximumDate, value);
        }

        public InlineDatePicker.DatePickerMode DatePickerMode
        {
            get => _datePickerMode;
            set
            {
                if (SetProperty(ref _datePickerMode, value))
                {
                    // The mode decides how DateTime is shown, so the bound values are re-read.
                    OnPropertyChanged(nameof(DateTime));
                    OnPropertyChanged(nameof(MinuteInterval));
                    OnPropertyChanged(nameof(TimeString));
                }
            }
        }

        public Color LabelColor
        {
            get
            {
                // An error overrides selection: the label is red while Error is non-empty,
                // otherwise orange when selected and black when not.
                if (string.IsNullOrEmpty(Error))
                {
                    return IsSelected
                        ? Resources.AppResources.Colors.AppColors.MainOrange
                        : Color.Black;
                }
                else
                {
                    return Resources.AppResources.Colors.AppColors.Red;
                }
            }
        }

        public Action<RowDateTimeViewModel> UnselectAction { private get; set; }

        public ICommand SelectCommand
        {
            // Created once on first access; each execution toggles IsSelected.
            get => _selectCommand ?? (_selectCommand = new ThreadSafeCommand(() => IsSelected = !IsSelected));
        }

        public ICommand ChangedCommand
        {
            get => _changedCommand;
            set => SetProperty(ref _changedCommand, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public DateTime DateTime
        {
            get => _dateTime;
            set
            {
                if (SetProperty(ref _dateTime, value))
                {
                    OnPropertyChanged(nameof(TimeString));
                    // Runs only when the value actually changes, with a null parameter, after
                    // TimeString is notified.
                    ChangedCommand?.Execute(null);
                }
            }
        }

        public int MinuteInterval
        {
            get => _minuteInterval;
            set
            {
                // Unlike the other setters, this raises PropertyChanged even when the value is
                // unchanged.
                _minuteInterval = value;
                OnPropertyChanged(nameof(MinuteInterval));
            }
        }

        public string TimeString => GetTimeString();

        public string Error
        {
            get => _error;
            set
            {
                if (SetProperty(ref _error, value))
                {
                    OnPropertyChanged(nameof(LabelColor));
                }
            }
        }

        /// <summary>
        /// Raises a TimeString change without altering DateTime, so bound text is re-read with the
        /// current format.
        /// </summary>
        public void UpdateTime()
        {
            OnPropertyChanged(nameof(TimeString));
        }

        private string GetTimeString()
        {
            // The format is read on every call: HH:mm on 24-hour devices, otherwise the culture's
            // short time pattern "t".
            var format = DependencyService.Get<IDeviceInfoService>().Is24HourFormat ? "HH:mm" : "t";

            switch (_datePickerMode)
            {
                case InlineDatePicker.DatePickerMode.Date:
                    return DateTime.ToString("d");

                case InlineDatePicker.DatePickerMode.Time:
                    return DateTime.ToString(format);

                case InlineDatePicker.DatePickerMode.DateAndTime:
                    return DateTime.ToString("d") + ", " + DateTime.ToString(format);

                // Any other mode falls back to the short date, as Date mode does.
                default:
                    return DateTime.ToString("d");
            }
        }
    }
}

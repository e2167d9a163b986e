/*
 * Time picker row that keeps a TimeSpan, exposes it also as today's DateTime and as short time
 * text, and colors its label by state. Selection toggles through SelectCommand, is cleared when
 * the row is disabled, and reports each change to UnselectAction. A real change of Time runs
 * ChangedCommand.
 */
using System;
using System.Windows.Input;
using Common.Infrastructure;
using static NordaTia.Resources.AppResources.Colors;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowTimeViewModel : BaseRowViewModel
    {
        #region -- Private helpers --

        private string _text;

        private string _error;

        private bool _isSelected;

        private TimeSpan _time;

        private ICommand _changedCommand;

        private ICommand _selectCommand;

        #endregion

        #region -- Public properties --

        public bool IsEnabled
        {
            get => base.IsEnabled;

            set
            {
                base.IsEnabled = value;
                // Disabling forces IsSelected to false; enabling keeps its current value.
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
                    // Called with this row on every selection change, in either direction.
                    UnselectAction?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// An error wins and gives red. Without an error, selected rows are orange and the others
        /// black.
        /// </summary>
        public Color LabelColor =>
            string.IsNullOrEmpty(Error)
                ? IsSelected
                    ? AppColors.MainOrange
                    : Color.Black
                : AppColors.Red;

        public Action<RowTimeViewModel> UnselectAction { private get; set; }

        public ICommand SelectCommand => _selectCommand ?? (_selectCommand = new ThreadSafeCommand(() =>
        {
            IsSelected = !IsSelected;
        }));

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
            // Today's date plus the stored time: 7:30 becomes today at 07:30.
            get => DateTime.Today.AddSeconds(Time.TotalSeconds);
            set
            {
                // Only the time of day is kept, and the date part of the value is dropped.
                // TimeString is raised again even when the time did not change.
                Time = value.TimeOfDay;
                OnPropertyChanged(nameof(TimeString));
            }
        }

        public TimeSpan Time
        {
            get => _time;
            set
            {
                // The dependent properties and ChangedCommand fire only on an actual change.
                if (SetProperty(ref _time, value))
                {
                    OnPropertyChanged(nameof(DateTime));
                    OnPropertyChanged(nameof(TimeString));
                    ChangedCommand?.Execute(null);
                }
            }
        }

        /// <summary>
        /// Formatted with the current culture's short time pattern.
        /// </summary>
        public string TimeString => DateTime.ToString("t");

        public string Error
        {
            get => _error;
            set
            {
                if (SetProperty(ref _error, value))
                    OnPropertyChanged(nameof(LabelColor));
            }
        }

        #endregion
    }
}

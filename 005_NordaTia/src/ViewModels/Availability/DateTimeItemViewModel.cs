/*
 * Wraps one selectable date for a list, with a bindable selected flag and a tap command.
 */
using System;
using System.Windows.Input;
using Common.Infrastructure;
using Common.ViewModels;

namespace NordaTia.ViewModels.Availability
{
    public class DateTimeItemViewModel : BaseViewModel
    {
        #region Fields

        bool _isSelected;

        #endregion

        #region Constructors

        public DateTimeItemViewModel(
            DateTime value,
            ICommand selectCommand)
        {
            // The wrapper passes this item as the parameter, so one shared command can tell which
            // date was tapped; a null command makes the tap do nothing.
            SelectCommand = new ThreadSafeCommand(() =>
            {
                selectCommand?.Execute(this);
            }, delay: 0);

            Value = value;
        }

        #endregion

        #region Properties

        public DateTime Value { get; }

        public ICommand SelectCommand { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public bool NeedShowSeparator { get; set; }

        /// <summary>
        /// Full month name and two-digit day in the current culture, e.g. March 05.
        /// </summary>
        public string DisplayValue => Value.ToString("MMMM dd");

        #endregion
    }
}

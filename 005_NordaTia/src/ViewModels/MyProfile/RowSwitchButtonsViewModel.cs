/*
 * Row of switch buttons, each a long id with a label, that tracks the selected id and forwards
 * taps to a handler command.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Common.Infrastructure;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowSwitchButtonsViewModel : BaseRowViewModel
    {
        #region -- Private helpers --

        private IDictionary<long, string> _buttons;

        private ICommand _tapCommand;

        private long _selectedButton;

        #endregion

        #region -- Public properties --

        public ICommand ChangedCommand { get; set; }

        public long SelectedButton
        {
            get => _selectedButton;
            set => SetProperty(ref _selectedButton, value);
        }

        public IDictionary<long, string> Buttons
        {
            get => _buttons;
            set => SetProperty(ref _buttons, value);
        }

        /// <summary>
        /// Forwards the tapped parameter to ChangedCommand only while the row is enabled. It does
        /// not set SelectedButton itself, so updating the selection is left to the handler.
        /// </summary>
        public ICommand TapCommand => _tapCommand ?? (
            _tapCommand = new ThreadSafeCommand(param =>
            {
                if (IsEnabled) ChangedCommand?.Execute(param);
            }));

        #endregion
    }
}

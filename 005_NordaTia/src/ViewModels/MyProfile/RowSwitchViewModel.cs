/*
 * Toggle row with a caption whose command runs on each real change of the switch state.
 */
using System.Windows.Input;

namespace NordaTia.ViewModels.MyProfile
{
    public class RowSwitchViewModel : BaseRowViewModel
    {
        #region -- Private helpers --

        private string _text;
        private bool _isToggled;
        private ICommand _changedCommand;

        #endregion

        #region -- Public properties --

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

        public bool IsToggled
        {
            get => _isToggled;
            set
            {
                // Runs ChangedCommand with a null parameter only when the value actually changes,
                // including changes made from code; assigning the current value runs nothing.
                if (SetProperty(ref _isToggled, value))
                    ChangedCommand?.Execute(null);
            }
        }

        #endregion
    }
}

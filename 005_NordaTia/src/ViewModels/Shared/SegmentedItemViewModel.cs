/*
 * One segment of a segmented selector. Setting IsSelected to true runs SelectedCommand with true;
 * deselecting raises the change notification but runs no command.
 */
using System.Windows.Input;
using Common.ViewModels;

namespace NordaTia.ViewModels.Shared
{
    public class SegmentedItemViewModel : BaseViewModel
    {
        private string _text;
        private bool _isSelected;

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The command is gated on SetProperty reporting a change, so setting true again on
                // an already selected segment does not fire it a second time.
                if (SetProperty(ref _isSelected, value) && _isSelected)
                {
                    SelectedCommand?.Execute(IsSelected);
                }
            }
        }

        public ICommand SelectedCommand { private get; set; }
    }
}

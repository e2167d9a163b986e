/*
 * Holds the visibility and enabled flags shared by profile rows. Both start true, so a new row
 * shows and accepts input, and each change raises a notification through SetProperty.
 */
using System.Runtime.CompilerServices;
using Common.ViewModels;

namespace NordaTia.ViewModels.MyProfile
{
    public class BaseRowViewModel : BaseViewModel
    {
        private bool _isVisible;
        private bool _isEnabled;

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public BaseRowViewModel()
        {
            _isVisible = true;
            _isEnabled = true;
        }
    }
}

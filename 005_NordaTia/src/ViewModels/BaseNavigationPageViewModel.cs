/*
 * Base for navigation pages that derives the back button's text and image from one protected flag.
 * In cancel mode the button shows the Cancel label with no image; otherwise it shows the Back
 * label with the "back" image. The navigation bar height is fixed from app constants at
 * construction.
 */
using System.Threading.Tasks;
using Common.Infrastructure.DataServices;
using Common.Resources.Multilingual;
using Common.ViewModels;
using Xamarin.Forms;
using AppResources = Common.Resources.AppResources;

namespace NordaTia.ViewModels
{
    public abstract class BaseNavigationPageViewModel : BasePageViewModel
    {
        private bool _isCancelOnBackButton;

        public string BackButtonText
        {
            get => IsCancelOnBackButton ? CommonLabels.Cancel : CommonLabels.Back;
        }

        public ImageSource BackButtonImage
        {
            get => IsCancelOnBackButton ? null : ImageSource.FromFile("back");
        }

        protected virtual bool IsCancelOnBackButton
        {
            get => _isCancelOnBackButton;
            set
            {
                // Both computed properties are re-announced only when the flag really changes, so
                // bound views refresh the text and the image together.
                if (SetProperty(ref _isCancelOnBackButton, value))
                {
                    OnPropertyChanged(nameof(BackButtonText));
                    OnPropertyChanged(nameof(BackButtonImage));
                }
            }
        }

        protected BaseNavigationPageViewModel()
        {
            NavigationBarHeight = AppResources.Constants.NavigationBarHeight;
        }

        protected static Task ShowError(ServiceResult result, string title = null) => Common.BaseApp.ShowError(result, title);
    }
}

/*
 * Shared base for single-message screens with a title, message, image and one button; the button
 * defaults to BackCommand, and derived constructors, which run afterwards, may replace it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Clarification
{
    public abstract class BaseClarificationViewModel : BaseNavigationPageViewModel
    {
        protected BaseClarificationViewModel()
        {
            ButtonCommand = BackCommand;
        }

        public string Title { get; protected set; }

        public string Message { get; protected set; }

        public ImageSource ImageSource { get; protected set; }

        public string ButtonText { get; protected set; }

        public ICommand ButtonCommand { get; protected set; }
    }
}

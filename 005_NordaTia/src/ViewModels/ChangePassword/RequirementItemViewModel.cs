/*
 * One password rule shown to the user: its label text and whether the current new password
 * satisfies it.
 */
using Common.ViewModels;

namespace NordaTia.ViewModels.ChangePassword
{
    public class RequirementItemViewModel : BaseViewModel
    {
        private bool _success;

        public bool Success
        {
            get { return _success; }
            set { SetProperty(ref _success, value); }
        }

        public string Text { get; set; }
    }
}

/*
 * Adds a write-only Command that forwards to the view model's Command, on top of the shared
 * clarification layout.
 */
using NordaTia.ViewModels.Clarification;

namespace NordaTia.Pages.Clarification
{
    public class AllowNotificationsPage : BaseClarificationPage<AllowNotificationsViewModel>
    {
        #region Properties

        public System.Windows.Input.ICommand Command
        {
            set => ViewModel.Command = value;
        }

        #endregion

        #region Constructors

        public AllowNotificationsPage()
        {
        }
        #endregion
    }
}

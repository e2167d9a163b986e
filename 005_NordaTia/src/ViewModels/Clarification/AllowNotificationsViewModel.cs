/*
 * Clarification screen asking for notification permission. Its button goes back and then runs an
 * optional Command supplied by the caller, whose getter is hidden from outside.
 */
using System.Windows.Input;
using Common.Analytics;
using Common.Infrastructure;
using Common.Resources.Multilingual;
using NordaTia.Resources.Multilingual;

namespace NordaTia.ViewModels.Clarification
{
    [AnalyticsPage("AllowNotifications")]
    public class AllowNotificationsViewModel : BaseClarificationViewModel
    {
        public ICommand Command { protected get; set; }

        public AllowNotificationsViewModel()
        {
            Message = Labels.AllowNotificationsMessage;
            ImageSource = "allow_notifications";
            ButtonText = CommonLabels.Continue;
            ButtonCommand = new ThreadSafeCommand(ContinueCommandHandler);
        }

        private void ContinueCommandHandler()
        {
            // Back runs before Command, and a null Command is skipped.
            Back();
            Command?.Execute(null);
        }
    }
}

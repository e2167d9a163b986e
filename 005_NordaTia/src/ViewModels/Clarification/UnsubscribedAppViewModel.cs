/*
 * Screen shown for a missing subscription; pressing back, logging out and opening the browser all
 * end in LogOut, which decides between navigating back and a full logout.
 */
using Common.Analytics;
using Common.Api.Abstract;
using Common.Infrastructure;
using Common.Infrastructure.Services.Interfaces;
using Common.Services;
using NordaTia.Pages.Login;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Clarification
{
    [AnalyticsPage("UnsubscribedApp")]
    public class UnsubscribedAppViewModel : BaseClarificationViewModel
    {
        public UnsubscribedAppViewModel()
        {
            Message = Labels.SubscriptionErrorText;

            ImageSource = "unsubscribed";

            ButtonText = Labels.OpenInBrowser;

            ButtonCommand = new ThreadSafeCommand(OpenInBrowserCommandHandler);
        }

        public override void LogOut()
        {
            // With exactly two pages on the stack and a LoginPage at the bottom, plain navigation
            // back is used instead of the base logout; any other stack logs out.
            if (Nav.Instance.NavigationStack.Count == 2 && Nav.Instance.NavigationStack[0] is LoginPage)
            {
                base.Back();
            }
            else
            {
                base.LogOut();
            }
        }

        public override void Back()
        {
            // Calls LogOut rather than base.Back, so the back button follows the same rule.
            LogOut();
        }

        private void OpenInBrowserCommandHandler()
        {
            DependencyService.Resolve<INotificationService>().OpenUrl(BaseApiService.ServerUrl);

            LogOut();
        }
    }
}

/*
 * Screen showing the inappropriate-account message and image, whose button opens
 * BaseApiService.ServerUrl through the platform notification service instead of going back; the
 * page stays open afterwards.
 */
using Common.Analytics;
using Common.Api.Abstract;
using Common.Infrastructure;
using Common.Infrastructure.Services.Interfaces;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Clarification
{
    [AnalyticsPage("InappropriateAccount")]
    public class InappropriateAccountViewModel : BaseClarificationViewModel
    {
        public InappropriateAccountViewModel()
        {
            ImageSource = "inappropriate_account";

            Message = Labels.InappropriateMessage;

            ButtonText = Labels.OpenInBrowser;

            ButtonCommand = new ThreadSafeCommand(OpenBrowserCommandHandler);
        }

        private void OpenBrowserCommandHandler()
        {
            DependencyService.Resolve<INotificationService>().OpenUrl(BaseApiService.ServerUrl);
        }
        
    }
}

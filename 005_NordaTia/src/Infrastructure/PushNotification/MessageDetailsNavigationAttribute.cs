/*
 * Routes a push notification to the message details page. Building the page state from the
 * notification arguments is left to that page's own state type.
 */
using Common.Infrastructure.PushNotification;
using NordaTia.Pages.MessageDetails;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MessageDetailsNavigationAttribute : NavigationPageAttribute
    {
        public MessageDetailsNavigationAttribute() : base(typeof(MessageDetailsPage), 1, 4)
        {
            CustomPageStateFunc = MessageDetailsPage.PageState.GetPageStateForPushNotification;
        }
    }
}

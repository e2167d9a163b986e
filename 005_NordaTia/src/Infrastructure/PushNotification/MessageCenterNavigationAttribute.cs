/*
 * Routes a push notification to the message center inside the master-detail page and opens it with
 * the inbox selected.
 */
using Common.Infrastructure.PushNotification;
using NordaTia.Pages.Master;
using NordaTia.Pages.MessageCenter;

namespace NordaTia.Infrastructure.PushNotification
{
    public class MessageCenterNavigationAttribute : NavigationPageAttribute
    {
        public MessageCenterNavigationAttribute() : base(typeof(MasterDetailPage))
        {
            CustomPageStateFunc = args => NavigationRouting.GetMasterPageState<MessageCenterPage>(args,
                (a) =>
                {
                    // Null arguments throw, but non-null arguments are otherwise ignored, and the
                    // state always selects the inbox.
                    if (a == null)
                    {
                        throw new System.ArgumentNullException(nameof(args), nameof(MessageCenterNavigationAttribute));
                    }

                    return new MessageCenterPage.PageState
                    {
                        IsInboxSelected = true
                    };
                });
        }
    }
}

/*
 * Flags a result as unsubscribed when its server code is 14 or its error code is "404", and pushes
 * the unsubscribed page through the shared navigator.
 */
using Common.Infrastructure.DataServices;
using System.Threading.Tasks;

namespace NordaTia.Infrastructure.DataServices
{
    public static class AppSubscriptionService
    {
        /// <summary>
        /// A null result compares null with 14, so it yields false.
        /// </summary>
        public static bool IsAppUnsubscribed(ServiceResult result) => 
            result?.Error.ServerErrorCode == 14 || result?.Error?.Code == "404";

        public static async Task ShowErrorPage()
        {
            await Common.Services.Nav.Instance
                        .Push(() => new Pages.Clarification.UnsubscribedAppPage())
                        .ConfigureAwait(false);
        }
    }
}

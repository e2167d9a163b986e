/*
 * Handles the arguments of an incoming push notification. The base manager first tries to navigate
 * by notification type. If that does not navigate and a URL argument is present, the URL is opened
 * externally instead. The result reports whether either path handled the notification.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PushNotification;
using Common.Infrastructure.Services.Interfaces;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.PushNotification
{
    public class PushNotificationManager : BasePushNotificationManager
    {
        private static readonly string URLArgumentKey = PushNotificationArgument.URL.ToString();

        public async Task<bool> ProcessAsync(IDictionary<string, string> args)
        {
            {
                var isNavigated = 
                    await base.ProcessAsync<PushNotificationArgument, PushNotificationType>(args).ConfigureAwait(true);
                // The URL fallback runs only when base navigation did not navigate, so a
                // notification that was routed never also opens its URL.
                if (!isNavigated && args.ContainsKey(URLArgumentKey))
                {
                    var url = args.TryGetValue<PushNotificationArgument>(URLArgumentKey);
                    var notificationService = DependencyService.Resolve<INotificationService>();
                    notificationService.OpenUrl(url.ToString());
                    isNavigated = true;
                }

                return isNavigated;
            }
        }
    }
}

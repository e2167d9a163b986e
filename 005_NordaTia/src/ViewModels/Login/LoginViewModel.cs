/*
 * Extends the shared login screen with links to create an account or recover a password, extra
 * error handling and the steps after a successful login. Links go through OpenUrl, which checks
 * that the server answers before opening the page relative to the server URL. When no host has
 * been entered yet, the path is kept, and PopulateData opens it once a server URL exists. After
 * login, a processed push notification takes the place of navigating to the home page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Analytics;
using Common.Api.Abstract;
using Common.Enums;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PushNotification;
using Common.Infrastructure.Services.Interfaces;
using Common.ViewModels;
using NordaTia.Resources.Multilingual;
using NordaTia.Pages.Clarification;
using Xamarin.Forms;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.PushNotification;

namespace NordaTia.ViewModels.Login
{
    [AnalyticsPage("Login")]
    public class LoginViewModel : Common.UI.ViewModels.Login.LoginViewModel
    {
        /// <summary>
        /// Path kept by OpenUrl while no host is entered; the next PopulateData consumes and clears
        /// it.
        /// </summary>
        private string _redirectRelativeUrl;

        /// <summary>
        /// A new command is built on each getter access; the path embeds DeviceIdiom, e.g.
        /// views/common/mobile/createAccount.jsp.
        /// </summary>
        public ICommand CreateAccountCommand => new ThreadSafeCommand(async () => await OpenUrl($"views/common/{DeviceIdiom}/createAccount.jsp")
            .ConfigureAwait(false));

        public ICommand ForgotPasswordCommand => new ThreadSafeCommand(async () => await OpenUrl($"views/common/{DeviceIdiom}/passwordForgot.jsp")
            .ConfigureAwait(false));
        
        protected override string Hint =>

            Labels.LoginHint;

        protected string DeviceIdiom =>

            "mobile".OnDevice("tablet");

        public override async void PopulateData()
        {
            base.PopulateData();
            // Runs only when a path was deferred and a server URL now exists. The field is cleared
            // afterwards either way, so a deferred link opens at most once.
            if (!string.IsNullOrWhiteSpace(_redirectRelativeUrl) && !string.IsNullOrEmpty(BaseApiService.ServerUrl))
            {
                await OpenUrl(_redirectRelativeUrl).ConfigureAwait(false);
            }

            _redirectRelativeUrl = null;
        }

        protected override bool HandleError(ServiceResult result)


        {
            var handled = base.HandleError(result);

            if (!handled)
            {
                // Server error code 16 sends the user to InappropriateAccountPage.
                var isInappropriateAccount = result.Error.ServerErrorCode == 16;
                handled = true;

                if (isInappropriateAccount)
                {
                    Common.Services.Nav.Instance.Push(() => new InappropriateAccountPage());
                }
                else if (result.Error == Common.Resources.Multilingual.CommonLabels.ServerNotReachableError)
                {
                    ShowServerNotReachableAlert();
                }
                else
                {
                    // Any other error stays unhandled, so the caller deals with it.
                    handled = false;
                }

                // This runs whether or not the error was handled above; for an unsubscribed app,
                // credentials are kept instead of reset.
                if (AppSubscriptionService.IsAppUnsubscribed(result))
                {
                    ShouldResetCredentials = false;
                }
            }

            return handled;
        }

        protected override async Task FinishLoginAsync(bool isFirstLogin)

        {
                // A first login shows an alert on the main thread and waits for it before going
                // on.
                if (isFirstLogin)
                {
                        await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                        {
                            await BaseApp.NavPage.DisplayAlert(null, Labels.FirstLoginMessage, Common.Resources.Multilingual.CommonLabels.Ok).ConfigureAwait(false);
                        }).ConfigureAwait(false);
                    
                }

            var isNotificationProcessed = await BasePushNotificationManager.ProcessFromStateAsync<PushNotificationArgument>().ConfigureAwait(false);

            // Home navigation happens only when no pending push notification was processed.
            // Pushing Home and calling RemoveAll are two separate main-thread dispatches, and the
            // second waits for the first.
            if (!isNotificationProcessed)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await BaseApp.PushCommonPage(CommonPageIndex.Home).ConfigureAwait(false);
                }).ConfigureAwait(false);

                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await Common.Services.Nav.Instance.RemoveAll(true).ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// async void, so callers carry on without waiting for the alert to close.
        /// </summary>
        private static async void ShowServerNotReachableAlert()
        {
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await BaseApp.NavPage.DisplayAlert(Common.Resources.Multilingual.CommonLabels.Error, Labels.ServerNotReachableBeforeLogin, Common.Resources.Multilingual.CommonLabels.Ok).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }
        
        private async Task OpenUrl(string relativeUrl)
        {
            if (EnsureHostUrlEntered())
            {
                IsLoading = true;
                // IsLoading brackets only the reachability check; the page opens only when the
                // status is NetworkStatus.Online.
                var isHostReachable = await BaseApiService.CheckServerReachabilityAsync(5000).ConfigureAwait(false) == NetworkStatus.Online;
                IsLoading = false;

                if (isHostReachable)
                {
                    // Standard Uri resolution: the relative path replaces the last segment of the
                    // server URL unless that URL ends with a slash.
                    var url = new Uri(new Uri(BaseApiService.ServerUrl), relativeUrl).AbsoluteUri;
                    DependencyService.Resolve<INotificationService>().OpenUrl(url);
                }
                else
                {
                    ShowServerNotReachableAlert();
                }
            }
            else
            {
                // No host yet, so the path is stored for PopulateData to open later.
                _redirectRelativeUrl = relativeUrl;
            }
        }
    }
}

/*
 * Drives account verification: it validates through ProfileService, decides whether to ask the
 * user, requests a verification when needed, and ends in a toast or on PhoneVerificationPage.
 * ShowAlert turns three known server error codes into localized alerts filled from the error's
 * parameters, and passes any other error to IErrorHandler. The services are resolved from the
 * container on every property access rather than cached.
 */
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using Common.UI.CustomControls;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Enums;
using NordaTia.Models.Profile;
using NordaTia.Pages.PhoneVerification;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ProfileHelper
    {
        private static ProfileService ProfileService => IoC.Container.Resolve<ProfileService>();
        private static SideMenuService SideMenuService => IoC.Container.Resolve<SideMenuService>();
        private static IErrorHandler ErrorHandler => IoC.Container.Resolve<IErrorHandler>();

        /// <summary>
        /// True only for a non-null error whose server code is one of the four listed; a null error
        /// gives false.
        /// </summary>
        public static bool IsNothingToVerifyError(ServiceResult.ErrorContext error)
        {
            return error != null &&
                   (error.ServerErrorCode == 201 ||
                    error.ServerErrorCode == 206 ||
                    error.ServerErrorCode == 211 ||
                    error.ServerErrorCode == 205);
        }

        public static async Task<ServiceResult> VerifyAccountAsync()
        {
            var validationResult = await ProfileService.ValidateVerificationAsync().ConfigureAwait(false);

            ServiceResult result = validationResult;
            // Whether a successful request ends in a toast or on the phone page is decided by this
            // side-menu flag, not by the preferred method returned from validation.
            bool isEmail = SideMenuService.SideMenuInfoModel.VerifyEmailLinkShouldBeDisplayed;

            if (validationResult.Success)
            {
                // The dialog text depends only on whether the preferred method is email; every
                // other method gets the phone wording.
                string message = validationResult.Data.PreferredMethod == NotificationMethod.Email
                                             ? Labels.VerificationEmailRequest
                                             : Labels.VerificationPhoneRequest;

                // A text-message user whose code has not expired skips the prompt and goes
                // straight on; every other case must confirm the dialog first.
                bool isNeedContinue = validationResult.Data.PreferredMethod == NotificationMethod.Text &&
                                      !validationResult.Data.IsVerificationSmsExpired;

                if (!isNeedContinue)
                {
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        bool answer = await BaseApp.NavPage
                                                   .DisplayAlert(Labels.Verification,
                                                                 message,
                                                                 CommonLabels.Continue,
                                                                 CommonLabels.Cancel)
                                                   .ConfigureAwait(false);
                        isNeedContinue = answer;
                    }).ConfigureAwait(false);
                }

                if (isNeedContinue)
                {
                    // A new verification is requested only for email or an expired code. The
                    // remaining confirmed case, a non-email method with a live code, just opens
                    // the phone page in the else branch below.
                    if (validationResult.Data.PreferredMethod == NotificationMethod.Email ||
                        validationResult.Data.IsVerificationSmsExpired)
                    {
                        var requestResult =
                            await ProfileService.RequestAccountVerificationAsync().ConfigureAwait(false);

                        // The returned value stays the validation result whatever the request
                        // returns, and a failed request shows nothing further.
                        result = validationResult;

                        if (requestResult.Success)
                        {
                            if (isEmail)
                            {
                                ToastView.ShowToast(Labels.VerificationRequested,
                                    Styles.ToastViewStyle);
                            }
                            else
                            {
                                await Nav.Instance
                                         .Push(() => new PhoneVerificationPage())
                                         .ConfigureAwait(false);
                            }
                        }
                    }
                    else
                    {
                        await Nav.Instance
                                 .Push(() => new PhoneVerificationPage())
                                 .ConfigureAwait(false);
                    }
                }
            }
            else if (validationResult.Error.Code == "EP-0212" || validationResult.Error.Code == "EP-0213")
            {
                // These two error codes send the user to the phone verification page instead of
                // showing an alert.
                await Nav.Instance
                         .Push(() => new PhoneVerificationPage())
                         .ConfigureAwait(false);
            }
            else
            {
                // Any other validation failure is shown through ShowAlert.
                await ShowAlert(validationResult).ConfigureAwait(false);
            }

            return result;
        }

        /// <summary>
        /// Expects result.Error to be set and its DataParamValueList to hold enough entries for the
        /// matched code: one for 201 and 211, two for 202. Fewer entries throw an index exception.
        /// </summary>
        public static async Task ShowAlert(ServiceResult result)
        {
            string message = null;

            switch (result.Error.ServerErrorCode)
            {
                case 201:
                    message = string.Format(Labels.EmailVerifiedError, result.Error.DataParamValueList[0]);
                    break;

                case 202:
                    // The second parameter is parsed as an integer. With "3" the two-parameter
                    // message is used; with "1" or "0" the one-parameter message is used.
                    message = System.Convert.ToInt32(result.Error.DataParamValueList[1]) > 1
                                  ? string.Format(Labels.VerificationEmailSentError,
                                                  result.Error.DataParamValueList[0],
                                                  result.Error.DataParamValueList[1])
                                  : string.Format(Labels.EmailAlreadySend, result.Error.DataParamValueList[0]);
                    break;

                case 211:
                    message = string.Format(Labels.PhoneNumberVerifiedError,
                                            result.Error.DataParamValueList[0]);
                    break;
            }

            // Codes with no message of their own go to the shared error handler, with null as the
            // second argument.
            if (message != null)
            {
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await BaseApp.NavPage
                                 .DisplayAlert(Labels.Alert, message, CommonLabels.Ok)
                                 .ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
            else
            {
                await ErrorHandler.ShowErrorAsync(result, null).ConfigureAwait(false);
            }
        }
    }
}

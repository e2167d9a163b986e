/*
 * Extends the common error handler with a table from server error codes to localized messages, and
 * with routing of some failures to dedicated flows. ShowErrorAsync first replaces the message and
 * title when the code is in the table. It then sends maintenance results to the maintenance page,
 * update-required results to the app update, unsubscribed results to the unsubscribed page, and
 * everything else to the base alert. The returned flag tells callers whether to reload their data.
 */
using Common.Infrastructure.DataServices;
using Common.Resources.Multilingual;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Infrastructure;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Infrastructure.Managers;
using NordaTia.Pages.Clarification;
using Multilingual = NordaTia.Resources.Multilingual;

namespace NordaTia.Infrastructure.DataServices
{
    public class ErrorHandler : DefaultErrorHandler
    {
        /// <summary>
        /// Both managers are resolved from the container when a handler is constructed, so the
        /// container must be built before any ErrorHandler is created.
        /// </summary>
        protected ServerMaintenanceManager ServerMaintenanceManager { get; }= IoC.Container.Resolve<ServerMaintenanceManager>();
        protected UpdateAppManager UpdateAppManager { get; } = IoC.Container.Resolve<UpdateAppManager>();

        /// <summary>
        /// This property is expression-bodied, so every access builds a new dictionary and reads
        /// the labels again at that moment. Several codes map to the same label.
        /// </summary>
        private static Dictionary<int, string> SyrofenErrors => new Dictionary<int, string>
        {
            // Login errors ============================

            { 1, CommonLabels.IncorrectUsernameOrPasswordError },
            { 6, CommonLabels.IncorrectUsernameOrPasswordError },
            { 11, CommonLabels.IncorrectUsernameOrPasswordError },

            { 12, Multilingual.Labels.EmailAlreadyExistsError },
            { 14, Multilingual.Labels.NoAppSubscriptionError },
            { 15, Multilingual.Labels.NewVersionReleasedError },

            { 16, Multilingual.Labels.ZenvaVoCantLoginError },

            { 20, CommonLabels.SessionExpiredError },

            { 23, Multilingual.Labels.PhoneNumberInUseError },
            { 24, CommonLabels.IncorrectUsernameOrPasswordError },
            { 25, Multilingual.Labels.LoginFailedError },

            // Verification errors ============================

            { 201, Multilingual.Labels.EmailVerifiedError },
            { 202, Multilingual.Labels.VerificationEmailSentError },
            { 205, Multilingual.Labels.NotificationsVerifiedError },
            { 206, Multilingual.Labels.EnableNotificationsForVerificationError },
            { 211, Multilingual.Labels.PhoneNumberVerifiedError },
            { 212, Multilingual.Labels.WaitBeforeRequestingCodeError },
            { 213, Multilingual.Labels.LimitWait },
            { 214, Multilingual.Labels.InvalidCodeError },
            { 215, Multilingual.Labels.CodeExpiredError },

            // Schedule errors ============================

            { 301, Multilingual.Labels.ScheduleChangedError},
            { 302, Multilingual.Labels.ScheduleChangedError},
            { 305, Multilingual.Labels.ScheduleChangedError},
            { 306, Multilingual.Labels.ScheduleChangedError},
            { 307, Multilingual.Labels.ScheduleChangedError},
            { 308, Multilingual.Labels.ScheduleChangedError},
            { 311, Multilingual.Labels.YourScheduleChangedError},
            { 312, Multilingual.Labels.YourScheduleChangedError},
            { 313, Multilingual.Labels.YourScheduleChangedError},
            { 314, Multilingual.Labels.YourScheduleChangedError},
            { 315, Multilingual.Labels.YourScheduleChangedError},
            { 316, Multilingual.Labels.ScheduleChangedError},
            { 321, Multilingual.Labels.ScheduleChangedError},

        };
        public override async Task<bool> ShowErrorAsync(ServiceResult serviceResult, string title = null)
        {
            // For a code in the table this stays true whatever Success is. For any other code it
            // becomes Success. So code 301 returns true, an unknown failure returns false, and a
            // success whose code is not in the table returns true.
            var needtoReload = true;
            if (serviceResult == null)
            {
                throw new ArgumentNullException(nameof(serviceResult));
            }

            // A table entry whose label is empty is handled like a missing code.
            if (SyrofenErrors.TryGetValue(serviceResult.Error.ServerErrorCode,
                                                    out var message) && !string.IsNullOrEmpty(message))
            {
                serviceResult.Error.Message = message;
                // Any title passed in by the caller is overwritten for table codes.
                title = Multilingual.Labels.Alert;
            }
            else
            {
                needtoReload = serviceResult.Success;

            }

            // Only the first matching branch runs. For the three special flows the base alert is
            // skipped, so the rewritten message is never shown there.
            if (ServerMaintenanceManager.IsServerMaintenance(serviceResult))
            {
                ServerMaintenanceManager.ShowMaintenancePage();
            }
            else if (UpdateAppManager.IsUpdateNecessary(serviceResult))
            {
                await UpdateAppManager.UpdateApp().ConfigureAwait(false);
            }
            else if (AppSubscriptionService.IsAppUnsubscribed(serviceResult))
            {
                await AppSubscriptionService.ShowErrorPage().ConfigureAwait(false);
            }
            else
            {
                await base.ShowErrorAsync(serviceResult, title).ConfigureAwait(false);
            }

            // The flag does not depend on which branch handled the display.
            return needtoReload;

        }
    }
}

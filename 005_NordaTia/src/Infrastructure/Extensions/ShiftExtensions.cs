/*
 * Runs the user-facing shift actions: take back, pick up, cancel pick-up and deny swap. Each
 * action fetches the shift details, may ask for confirmation on the main thread, calls the
 * service, and passes the result to the error handler. Services and the handler are resolved from
 * the IoC container on every use. Each action returns (success, needtoReload). success is false
 * when the details fetch fails, the user cancels, or the action fails. needtoReload comes from
 * ShowErrorAsync after a server call, and is false when the user cancels.
 */
using Autofac;
using Common;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.Shift;
using System;
using System.Threading.Tasks;

namespace NordaTia.Infrastructure.Extensions
{
    public static class ShiftExtensions
    {
        /// <summary>
        /// Resolved on every access, never cached, so it follows whatever IErrorHandler the
        /// container holds.
        /// </summary>
        private static IErrorHandler ErrorHandler =>
            IoC.Container.Resolve<IErrorHandler>();

        public static async Task<(bool success, bool needtoReload)> TakeBack(this ScheduleShiftModel shift)
        {
            if (shift == null)
            {
                throw new ArgumentNullException(nameof(shift));
            }

            // success starts true so the action proceeds when no dialog is shown.
            var needtoReload = false;
            var success = true;

            var shiftResult = await IoC.Container
                .Resolve<MyScheduleService>()
                .GetShiftDetailsAsync(shift.Id)
                .ConfigureAwait(false);

            if (shiftResult.Success)
            {
                // A Pending shift goes straight to the take-back call. A PendingSwap shift warns
                // about the accepted swap, and any other status warns about the offered shift.
                if (shiftResult.Data.Status != Models.Enums.ShiftStatus.Pending)
                {
                    var message = shiftResult.Data.Status == Models.Enums.ShiftStatus.PendingSwap
                        ? Resources.Multilingual.Labels.AcceptedSwapWarning
                        : Resources.Multilingual.Labels.OfferedShiftWarning;
                    // DisplayAlert runs on the main thread. success is written inside the callback
                    // and read after this await.
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        success = await BaseApp.NavPage.DisplayAlert(
                            Resources.Multilingual.Labels.TakeBackTitle,
                            message,
                            Common.Resources.Multilingual.CommonLabels.Continue,
                            Common.Resources.Multilingual.CommonLabels.Cancel).ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }

                // If the user cancels, no call is made and the result is (false, false).
                needtoReload = success;

                if (success)
                {
                    var res = await IoC.Container
                               .Resolve<MyScheduleService>()
                               .TakeBackShiftAsync(shift.Id)
                               .ConfigureAwait(false);
                    success = res.Success;
                    // This runs even when the action succeeds, so the handler decides both whether
                    // an alert appears and what the reload flag is.
                    needtoReload = await ErrorHandler.ShowErrorAsync(res).ConfigureAwait(false);
                }
            }
            else
            {
                success = false;
                // When the details cannot be fetched, the action itself is never attempted.
                needtoReload = await ErrorHandler.ShowErrorAsync(shiftResult).ConfigureAwait(false);
            }

            return (success, needtoReload);
        }

        public static async Task<(bool success, bool needtoReload)> PickUp(this AvailableShiftModel shift)
        {
            if (shift == null)
            {
                throw new ArgumentNullException(nameof(shift));
            }

            var success = true;
            var needtoReload = false;
            var shiftResult = await IoC.Container
                .Resolve<AvailableShiftsService>()
                .GetAvailableShiftDetailsAsync(shift.Id)
                .ConfigureAwait(false);

            if (shiftResult.Success)
            {
                // Confirmation is asked only when OverridesNaAvailability is set. Otherwise the
                // pick-up is sent at once. For example, if the flag is set and the user taps
                // Cancel, the result is (false, false).
                if (shiftResult.Data.OverridesNaAvailability)
                {
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        success = await BaseApp.NavPage.DisplayAlert(
                            Resources.Multilingual.Labels.PickUpRequestTitle,
                            Resources.Multilingual.Labels.PickUpRequestText,
                            Common.Resources.Multilingual.CommonLabels.Continue,
                            Common.Resources.Multilingual.CommonLabels.Cancel).ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }

                needtoReload = success;

                if (success)
                {
                    var res = await IoC.Container
                               .Resolve<AvailableShiftsService>()
                               .PickUpShiftAsync(shift.Id)
                               .ConfigureAwait(false);
                    success = res.Success;
                    needtoReload = await ErrorHandler.ShowErrorAsync(res).ConfigureAwait(false);
                }
            }
            else
            {
                success = false;
                needtoReload = await ErrorHandler.ShowErrorAsync(shiftResult).ConfigureAwait(false);
            }

            return (success, needtoReload);
        }

        public static async Task<(bool success, bool needtoReload)> CancelPickUp(this AvailableShiftModel shift)
        {
            if (shift == null)
            {
                throw new ArgumentNullException(nameof(shift));
            }

            var res = await IoC.Container
                .Resolve<AvailableShiftsService>()
                .CancelPickUpShiftAsync(shift.Id)
                .ConfigureAwait(false);

            // There is no details check or dialog here. The tuple is built left to right, so
            // success is read from res before the handler runs.
            return (res.Success, await ErrorHandler.ShowErrorAsync(res).ConfigureAwait(false));
        }

        public static async Task<(bool success, bool needtoReload)> DenySwap(this AvailableShiftModel shift)
        {
            if (shift == null)
            {
                throw new ArgumentNullException(nameof(shift));
            }

            var success = true;
            var needtoReload = false;
            var shiftResult = await IoC.Container
                .Resolve<AvailableShiftsService>()
                .GetAvailableShiftDetailsAsync(shift.Id)
                .ConfigureAwait(false);

            if (shiftResult.Success)
            {
                // Unlike PickUp, a deny always asks for confirmation once the details load.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    success = await BaseApp.NavPage.DisplayAlert(
                        Resources.Multilingual.Labels.DenyRequestTitle,
                        Resources.Multilingual.Labels.DenyRequestText,
                        Common.Resources.Multilingual.CommonLabels.Continue,
                        Common.Resources.Multilingual.CommonLabels.Cancel).ConfigureAwait(false);
                }).ConfigureAwait(false);

                needtoReload = success;

                if (success)
                {
                    var res = await IoC.Container
                               .Resolve<AvailableShiftsService>()
                               .DenySwapAsync(shift.Id)
                               .ConfigureAwait(false);
                    success = res.Success;
                    needtoReload = await ErrorHandler.ShowErrorAsync(res).ConfigureAwait(false);
                }
            }
            else
            {
                success = false;
                // A failed details fetch returns (false, flag from the handler) without calling
                // DenySwapAsync.
                needtoReload = await ErrorHandler.ShowErrorAsync(shiftResult).ConfigureAwait(false);
            }

            return (success, needtoReload);
        }
    }
}

/*
 * Confirms a swap between the user's MyShift and another employee's EmployeeShift, with an
 * optional Message. Submitting calls CreateSwapAsync; on success it records analytics and sets a
 * success toast through ShiftActionsHelper. CheckResultAsync then shows any error and, on success
 * or a server-internal error, trims earlier swap pages from the navigation stack and goes back.
 * Back removes two earlier pages before closing, and Change removes one.
 */
using Autofac;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Services;
using Common.ViewModels;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Shift;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared.Shifts;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NordaTia.ViewModels.Swap
{
    [AnalyticsPage("Swap")]
    public class SwapViewModel : BaseNavigationPageViewModel
    {
        private MyScheduleService MyScheduleService { get; } = IoC.Container.Resolve<MyScheduleService>();
        private ICommand _submitCommand;
        private ICommand _changeCommand;

        public ScheduleShiftModel MyShift { get; set; }
        public SwapShiftModel EmployeeShift { get; set; }
        public string EmployeeName { get; set; }
        public bool IsNeedSkipPrevPage { get; set; }
        /// <summary>
        /// Both info views can only be set from outside. PopulateDataAsync fills both of them, so
        /// both must be assigned before population.
        /// </summary>
        public ShiftInfoViewModel MyShiftInfo { private get; set; }
        public ShiftInfoViewModel EmployeeShiftInfo { private get; set; }
        public string Message { get; set; }

        public bool IsEmployeeNameHighlighted { get; set; }

        public ICommand SubmitCommand =>
            _submitCommand ?? (_submitCommand = new ThreadSafeCommand(
                async () =>
                {
                    // IsLoading is reset only after CheckResultAsync has finished, on failure as
                    // well as on success.
                    IsLoading = true;

                    ServiceResult result = await MyScheduleService.CreateSwapAsync(MyShift.Id, EmployeeShift.Id, Message).ConfigureAwait(false);

                    if (result.Success)
                    {
                        //track event only in case of success
                        AnalyticsService.TrackEvent(new SubmitEvent(ActionObject.Swap, MyShift.Id, !string.IsNullOrEmpty(Message)));

                        ShiftActionsHelper.SetToastMessage(ActionSource, Labels.SwapSuccess);
                    }

                    await CheckResultAsync(result).ConfigureAwait(false);

                    IsLoading = false;
                }, 300));

        public ICommand ChangeCommand =>
            _changeCommand ?? (_changeCommand = new ThreadSafeCommand(
                async () =>
                {
                    // Change removes one earlier page. It calls base.Back directly, so neither the
                    // cancel event nor the two-page trim in the overridden Back runs.
                    await Nav.Instance.RemovePenultimate(1).ConfigureAwait(false);
                    base.Back();
                }, 300));

        public MenuActionSource ActionSource { get; set; }

        public SwapViewModel()
        {
            PageTitle = Labels.Swap;
            IsCancelOnBackButton = true;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it. The stack trim is dispatched to the
        /// main thread and awaited before base.Back.
        /// </summary>
        public override async void Back()
        {
            AnalyticsService.TrackEvent(new SwapCancelEvent("Swap"));

            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await Nav.Instance.RemovePenultimate(2).ConfigureAwait(false);
            }).ConfigureAwait(false);

            base.Back();
        }

        protected override async Task PopulateDataAsync()
        {
            MyShiftInfo.SetShiftModel(MyShift, false);
            // Only the employee's shift is given its overlap-with-unavailable-time flag.
            EmployeeShiftInfo.SetShiftModel(EmployeeShift, false, EmployeeShift.OverlapsWithNotAvailableTime);

            await Task.CompletedTask.ConfigureAwait(false);
        }

        private async Task CheckResultAsync(ServiceResult result)
        {
            if (result.Error.IsServerInternal)
            {
                result.Error.Message = Labels.ScheduleChangedError;
            }

            // ShowError is called for every result; a server-internal message has already been
            // replaced by the schedule-changed text.
            await ShowError(result).ConfigureAwait(false);

            // Other failures leave the page open. Success or a server-internal error closes the
            // flow: one extra page is removed when IsNeedSkipPrevPage is set, then two more, so
            // three in all when it is true.
            if (result.Success || result.Error.IsServerInternal)
            {
                if (IsNeedSkipPrevPage)
                {
                    await Common.Infrastructure.Extensions.DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await Nav.Instance.RemovePenultimate(1).ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }

                await Common.Infrastructure.Extensions.DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                {
                    await Nav.Instance.RemovePenultimate(2).ConfigureAwait(false);
                }).ConfigureAwait(false);

                base.Back();
            }
        }
    }
}

/*
 * Page model for one shift's details. PopulateDataAsync fetches the shift by ShiftId and shows any
 * error. On success it fills Status, the shared ShiftInfo and the visibility of the offer, swap
 * and take-back buttons; on failure, or when no data comes back, it navigates back. The offer and
 * swap commands log an event and push their pages with the current ActionSource. Take-back runs
 * the model's TakeBack, sets a toast when the shift is completed, and leaves the page when only a
 * single shift was involved.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.Shift;
using NordaTia.Pages.Offer;
using NordaTia.Pages.Swap;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.Shared.Shifts;
using Xamarin.Forms;
using Labels = NordaTia.Resources.Multilingual.Labels;

namespace NordaTia.ViewModels.ShiftDetails
{
    [AnalyticsPage("ShiftDetails")]
    public class ShiftDetailsViewModel : BaseNavigationPageViewModel
    {
        private bool _isOfferButtonVisible;
        private bool _isSwapButtonVisible;
        private bool _isTakeBackButtonVisible;

        private ICommand _offerCommand;
        private ICommand _takeBackCommand;
        private ICommand _swapCommand;
        private ICommand _openFeedbackCommand;

        /// <summary>
        /// Set by PopulateDataAsync. The commands read its Id and fields, so they depend on a load
        /// that has returned data.
        /// </summary>
        private ScheduleShiftModel _shiftModel;
        private ShiftStatus _status;

        private MyScheduleService MyScheduleService { get; } = IoC.Container.Resolve<MyScheduleService>();

        public ShiftDetailsViewModel()
        {
            PageTitle = Labels.ShiftDetails;
        }

        public long ShiftId { get; set; }

        public ShiftStatus Status
        {
            get => _status;
            private set => SetProperty(ref _status, value);
        }

        /// <summary>
        /// Write-only here. PopulateDataAsync calls SetShiftModel on it without a null check, so it
        /// must be assigned before data is populated.
        /// </summary>
        public ShiftInfoViewModel ShiftInfo { private get; set; }

        public bool IsOfferButtonVisible
        {
            get => _isOfferButtonVisible;
            set => SetProperty(ref _isOfferButtonVisible, value);
        }

        public bool IsSwapButtonVisible
        {
            get => _isSwapButtonVisible;
            set => SetProperty(ref _isSwapButtonVisible, value);
        }

        public bool IsTakeBackButtonVisible
        {
            get => _isTakeBackButtonVisible;
            set => SetProperty(ref _isTakeBackButtonVisible, value);
        }

        public ICommand OfferCommand => _offerCommand ?? (_offerCommand = new ThreadSafeCommand(async () =>
        {
            AnalyticsService.TrackEvent(new ShiftEvent(ActionObject.Offer, _shiftModel.Id, true));
            await Nav.Instance.Push(() => new OfferPage(ShiftId, ActionSource, true)).ConfigureAwait(false);
        }));

        public ICommand SwapCommand => _swapCommand ?? (_swapCommand = new ThreadSafeCommand(async () =>
        {
            AnalyticsService.TrackEvent(new ShiftEvent(ActionObject.Swap, _shiftModel.Id, true));
            // The swap page receives the whole loaded model, is told to skip the previous page,
            // and gets the current ActionSource.
            await Nav.Instance.Push(() =>
                new SwapWithPage(new SwapWithPage.PageState
                {
                    MyShift = _shiftModel,
                    IsNeedSkipPrevPage = true,
                    ActionSource = ActionSource
                })).ConfigureAwait(false);
        }));

        public ICommand TakeBackCommand => _takeBackCommand ?? (_takeBackCommand = new ThreadSafeCommand(async () =>
        {
            IsLoading = true;

            // TakeBack returns two independent flags. The first, shift completed, triggers the
            // event and the toast; the second, single shift, pops this page. Both can be true at
            // once.
            var (isShiftCompleted, isSingleShift) = await _shiftModel.TakeBack().ConfigureAwait(false);
            if (isShiftCompleted)
            {
                AnalyticsService.TrackEvent(new ShiftEvent(ActionObject.TakeBack, _shiftModel.Id, true));
                // The message is stored in MyScheduleViewModel's static ToastMessage rather than
                // shown on this page.
                MyScheduleViewModel.ToastMessage = Labels.TakeBackSuccess;
            }

            if (isSingleShift)
            {
                Back();
            }

            IsLoading = false;
        }));

        /// <summary>
        /// Unlike the other commands, this one is built anew on each read of the property.
        /// </summary>
        public ICommand RefreshCommand => new ThreadSafeCommand(() =>
        {
            IsRefreshing = true;
            PopulateData();
            // IsRefreshing is cleared by a main-thread post queued as soon as PopulateData
            // returns.
            Device.BeginInvokeOnMainThread(() => IsRefreshing = false);
        });

        public MenuActionSource ActionSource { get; set; }

        protected override async Task PopulateDataAsync()
        {
            var result = await MyScheduleService.GetShiftDetailsAsync(ShiftId).ConfigureAwait(false);
            _shiftModel = result.Data;

            // ShowError receives every result, whether the call succeeded or failed.
            await BaseApp.ShowError(result, Labels.Alert).ConfigureAwait(false);

            // Both checks are needed: a successful call that returns null data is still treated as
            // a failure and closes the page.
            if (result.Success && _shiftModel != null)
            {
                Status = _shiftModel.Status;
                ShiftInfo.SetShiftModel(_shiftModel, true, false);
                IsOfferButtonVisible = _shiftModel.DisplayOfferButton;
                IsSwapButtonVisible = _shiftModel.DisplaySwapButton;
                IsTakeBackButtonVisible = _shiftModel.DisplayTakeBackButton;
            }
            else
            {
                Back();
            }
        }
    }
}

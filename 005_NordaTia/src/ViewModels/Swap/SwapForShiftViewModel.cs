/*
 * Lists the shifts of one chosen employee that the user's own MyShift could be swapped for, within
 * a date range held by DateRangeViewModel. Each population loads the range, asks MyScheduleService
 * for swap candidates, and groups them through ShiftGroupHelper. The location header is shown only
 * when all candidates share one location. Tapping a candidate pushes SwapPage with the shift pair
 * and the flags this page received. On a load error the page removes earlier pages from the
 * navigation stack and goes back. SwapShiftItemViewModel is the row type, and it forwards taps to
 * this page's command.
 */
using Autofac;
using Common.Analytics;
using Common.UI.CustomControls;
using Common.ViewModels;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Shift;
using NordaTia.Pages.Swap;
using NordaTia.ViewModels.MySchedule;
using NordaTia.ViewModels.Shared;
using NordaTia.ViewModels.Shared.Shifts;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Services;
using NordaTia.ViewModels.ShiftNotes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NordaTia.Resources.Multilingual;

namespace NordaTia.ViewModels.Swap
{
    [AnalyticsPage("SwapForShift")]
    public class SwapForShiftViewModel : BaseNavigationPageViewModel
    {
        private MyScheduleService MyScheduleService { get; } = IoC.Container.Resolve<MyScheduleService>();
        private IList<ShiftGroupViewModel> _items;
        private bool _isLocationHeaderVisisble;
        private ICommand _onItemTapCommand;
        private string _locationName;

        public string ToastMessage { get; set; }

        public bool IsNeedSkipPrevPage { get; set; }

        public DateRangeViewModel DateRangeViewModel { get; set; }

        public bool IsLocationHeaderVisible
        {
            get { return _isLocationHeaderVisisble; }
            set { SetProperty(ref _isLocationHeaderVisisble, value); }
        }

        public IList<ShiftGroupViewModel> Items
        {
            get { return _items; }
            set
            {
                // IsNoShiftsVisible is computed from Items, so any change to the list also raises
                // its notification.
                if (SetProperty(ref _items, value))
                {
                    OnPropertyChanged(nameof(IsNoShiftsVisible));
                }
            }
        }
        public ScheduleShiftModel MyShift { get; set; }
        
        public long EmployeeId { get; set; }
        
        public string EmployeeName { get; set; }

        public DateTime Date { get; set; }

        public bool IsEmployeeNameHighlighted { get; set; }

        public string LocationName
        {
            get { return _locationName; }
            set { SetProperty(ref _locationName, value); }
        }
        /// <summary>
        /// Null means not loaded yet, which keeps the empty state hidden; only a loaded empty list
        /// shows it.
        /// </summary>
        public bool IsNoShiftsVisible => Items != null && !Items.Any();

        /// <summary>
        /// The command is created on first access and reused. CreateShiftItem hands this same
        /// instance to every row.
        /// </summary>
        public ICommand OnItemTapCommand =>
            _onItemTapCommand ??
            (_onItemTapCommand = new ThreadSafeCommand(
                async (param) =>
                {
                    // Only SwapShiftItemViewModel parameters lead to navigation; anything else is
                    // ignored. The row's model is cast to SwapShiftModel, which yields null for
                    // any other model type.
                    if (param is SwapShiftItemViewModel shift)
                    {
                        AnalyticsService.TrackEvent(new SwapEvent(shift.Model.Id, true));

                        SwapPage.PageState state = new SwapPage.PageState()
                        {
                            MyShift = MyShift,
                            EmployeeShift = shift.Model as SwapShiftModel,
                            EmployeeName = EmployeeName,
                            IsEmployeeNameHighlighted = IsEmployeeNameHighlighted,
                            IsNeedSkipPrevPage = IsNeedSkipPrevPage,
                            ActionSource = ActionSource
                        };

                        await Nav.Instance.Push(() => new SwapPage(state)).ConfigureAwait(false);
                    }
                },
                300));

        public MenuActionSource ActionSource { get; set; }

        public SwapForShiftViewModel()
        {
            PageTitle = Labels.SwapForShift;
        }

        protected override async Task PopulateDataAsync()
        {
            IsRefreshing = false;

            // On the first load only, past dates are disabled and the range is initialized from
            // Date, with PopulateData passed in as a callback.
            if (IsFirstLoad)
            {
                DateRangeViewModel.IsPastDatesAvailable = false;
                DateRangeViewModel.Initialize(Date, PopulateData);
            }

            // The toast is shown once and then cleared, so later repopulations do not repeat it.
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                ToastView.ShowToast(ToastMessage, NordaTia.Resources.AppResources.Styles.ToastViewStyle);
                ToastMessage = null;
            }

            // When LoadDateRange returns false, no request is made and only the location header is
            // hidden; Items keeps its last value.
            if (await DateRangeViewModel.LoadDateRange().ConfigureAwait(false))
            {
                ServiceResult<IEnumerable<SwapShiftModel>> result =
                    await MyScheduleService.GetShiftsForSwapAsync(
                            MyShift.Id,
                            EmployeeId,
                            DateRangeViewModel.InDate,
                            DateRangeViewModel.OutDate)
                        .ConfigureAwait(false);

                if (result.Success)
                {
                    IList<ShiftGroupViewModel> groups = ShiftGroupHelper.CreateGroups(
                        result.Data,
                        AppSettings.Instance.UserControls.MessageCenterEnabled,
                        CreateShiftItem,
                        LoadShiftNote);

                    // The header is visible only when exactly one distinct LocationName exists.
                    // For example, two shifts in one location give one name and a visible header.
                    // An empty result gives zero names, a null LocationName and a hidden header.
                    IEnumerable<string> locations = result.Data
                        .Select(x => x.LocationName)
                        .Distinct();
                    LocationName = locations.FirstOrDefault();
                    IsLocationHeaderVisible = locations.Count() == 1;
                    Items = groups;
                }
                else
                {
                    // A server-internal error is shown with the schedule-changed text instead of
                    // the server's message.
                    if (result.Error.IsServerInternal)
                    {
                        result.Error.Message = Labels.ScheduleChangedError;
                    }

                    await ShowError(result).ConfigureAwait(false);

                    // Removes one earlier page from the stack, or two when IsNeedSkipPrevPage is
                    // set, before this page goes back.
                    await Common.Infrastructure.Extensions.DeviceExtensions
                        .BeginInvokeOnMainThreadAsync(async () =>
                        {
                            await Nav.Instance.RemovePenultimate(IsNeedSkipPrevPage ? 2 : 1).ConfigureAwait(false);
                        }).ConfigureAwait(false);

                    Back();
                }
            }
            else
            {
                IsLocationHeaderVisible = false;
            }
        }

        private async Task LoadShiftNote(DateTime date)
        {
            // The service task is not awaited here; it is handed to ShiftNotesHelper together with
            // this page.
            var serviceResult = MyScheduleService.GetShiftNotesAsync(date, true);
            await ShiftNotesHelper.LoadShiftNote(serviceResult, date, this, true).ConfigureAwait(false);
        }

        private SwapShiftItemViewModel CreateShiftItem(SwapShiftModel shift)
        {
            SwapShiftItemViewModel item = new SwapShiftItemViewModel
            {
                Model = shift,
                OnTapCommand = OnItemTapCommand
            };

            return item;
        }
    }

    public class SwapShiftItemViewModel : BaseShiftItemViewModel
    {
        public ICommand OnTapCommand { get; set; }

        /// <summary>
        /// The time is highlighted only for a SwapShiftModel that overlaps unavailable time; any
        /// other model type gives false. Rows are never shown as inactive.
        /// </summary>
        public override bool IsTimeHighlighted => (Model as SwapShiftModel)?.OverlapsWithNotAvailableTime ?? false;
        public override bool IsShiftInactive => false;

        protected override void TapCommandHandler()
        {
            // The tap goes to the page's OnItemTapCommand with this row as the parameter, which
            // the command matches on SwapShiftItemViewModel.
            OnTapCommand?.Execute(this);
        }
    }
}

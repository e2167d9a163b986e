/*
 * Lists the employees that the user's MyShift can be swapped with, loaded from
 * GetEmployeesForSwapAsync on population. Selecting one pushes SwapForShiftPage with that
 * employee's id, name and overlap flag, plus the IsNeedSkipPrevPage and ActionSource values passed
 * through. On a load error the alert is shown, the page below is removed when IsNeedSkipPrevPage
 * is set, and the page goes back.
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
using NordaTia.Models;
using NordaTia.Models.Shift;
using NordaTia.Pages.Swap;
using NordaTia.Resources.Multilingual;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NordaTia.ViewModels.Swap
{
    [AnalyticsPage("SwapWith")]
    public class SwapWithViewModel : BaseNavigationPageViewModel
    {
        private MyScheduleService MyScheduleService { get; } = IoC.Container.Resolve<MyScheduleService>();
        private ICommand _selectEmployeeCommand;
        private IList<SwapEmployeeModel> _items;
        public ScheduleShiftModel MyShift { get; set; }
        public bool IsNeedSkipPrevPage { get; set; }

        public IList<SwapEmployeeModel> Items
        {
            get { return _items; }
            set
            {
                // IsNoEmployeesVisible is derived from Items, so it is re-announced whenever the
                // list changes.
                if (SetProperty(ref _items, value))
                {
                    OnPropertyChanged(nameof(IsNoEmployeesVisible));
                }
            }
        }

        public ICommand SelectEmployeeCommand =>
            _selectEmployeeCommand ??
            (_selectEmployeeCommand = new ThreadSafeCommand(
                async (item) =>
                {
                    // Only SwapEmployeeModel parameters lead to navigation; anything else is
                    // ignored.
                    if (item is SwapEmployeeModel employee)
                    {
                        AnalyticsService.TrackEvent(new SwapEvent(employee.Id, false));

                        // IsEmployeeNameHighlighted passes the employee's overlap with unavailable
                        // time on to the next page.
                        SwapForShiftPage.PageState state = new SwapForShiftPage.PageState
                        {
                            MyShift = MyShift,
                            EmployeeId = employee.Id,
                            EmployeeName = employee.Name,
                            IsEmployeeNameHighlighted = employee.HasOverlappingNotAvailableTime,
                            IsNeedSkipPrevPage = IsNeedSkipPrevPage,
                            ActionSource = ActionSource
                        };
                        await Nav.Instance.Push(() => new SwapForShiftPage(state)).ConfigureAwait(false);
                    }
                },
                300));
        public MenuActionSource ActionSource { get; set; }

        public SwapWithViewModel()
        {
            IsCancelOnBackButton = true;
            PageTitle = Labels.SwapWith;
        }

        /// <summary>
        /// Records a cancel event. The error path in PopulateDataAsync calls base.Back directly, so
        /// it records none.
        /// </summary>
        public override void Back()
        {
            AnalyticsService.TrackEvent(new SwapCancelEvent("SwapWith"));

            base.Back();
        }

        protected override async Task PopulateDataAsync()
        {
            ServiceResult<IEnumerable<SwapEmployeeModel>> employeesResult = await MyScheduleService.GetEmployeesForSwapAsync(MyShift.Id).ConfigureAwait(false);

            if (employeesResult.Success)
            {
                // The sequence is materialized into a list, which IsNoEmployeesVisible counts.
                Items = employeesResult.Data.ToList();
            }
            else
            {
                if (employeesResult.Error.IsServerInternal)
                {
                    // Server-internal errors get the your-schedule-changed text, and the alert is
                    // titled with Labels.Alert.
                    employeesResult.Error.Message = Labels.YourScheduleChangedError;
                }

                await ShowError(employeesResult, Labels.Alert).ConfigureAwait(false);

                // Only one extra page is removed here, and only when IsNeedSkipPrevPage is set.
                if (IsNeedSkipPrevPage)
                {
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
                    {
                        await Nav.Instance.RemovePenultimate(1).ConfigureAwait(false);
                    }).ConfigureAwait(false);
                }

                base.Back();
            }
        }

        /// <summary>
        /// Null before the first load keeps the empty state hidden; a loaded empty list shows it.
        /// </summary>
        public bool IsNoEmployeesVisible => Items != null && Items.Count == 0;
    }
}

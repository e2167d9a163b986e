/*
 * Loads the coworkers for one shift and shows them as one of two lists, switched by a two-tab
 * segmented control. The working list holds the people on the shift. The off list holds the other
 * coworkers. Both lists come from a single service call keyed by ShiftId and IsMyShift, so callers
 * set those two properties before the first load. Changing Mode updates the selected tab and the
 * empty-state text, and reports the new tab to analytics.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Infrastructure;
using Common.ViewModels;
using Core.Extensions;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.EmployeeList;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.CoWorkers
{
    public class CoworkersViewModel : BaseNavigationPageViewModel
    {
        protected EmployeeListService EmployeeListService;
        private IList<BaseViewModel> _coworkerItems;
        private IList<BaseViewModel> _availableCoworkerItems;
        private ViewMode _mode;

        public CoworkersViewModel()
        {
            PageTitle = Labels.CoWorkers;
            EmployeeListService = Common.Infrastructure.IoC.Container.Resolve<EmployeeListService>();
            // Each label's index is cast to ViewMode, so the label order must match the enum order
            // (Working = 0, Off = 1). Mode still has its default Working here, so the first tab
            // starts selected.
            ModeItems = new[] { Labels.Working, Labels.Off }.Select((text, n) => new SegmentedItemViewModel
            {
                Text = text,
                SelectedCommand = new ThreadSafeCommand(() => Mode = (ViewMode)n),
                IsSelected = (int)Mode == n
            }).ToList();
        }

        public long ShiftId { get; set; }
        public bool IsMyShift { get; set; }

        /// <summary>
        /// This is null until the first successful load, because both backing lists are only
        /// assigned in PopulateDataAsync.
        /// </summary>
        public IList<BaseViewModel> EmployeeItems => Mode == ViewMode.Working ? _coworkerItems : _availableCoworkerItems;

        public string EmptyLabelText => Mode == ViewMode.Working
            ? Labels.NoCoworkersWorking
            : Labels.NoCoworkersOff;

        public IList<SegmentedItemViewModel> ModeItems { get; }

        public ViewMode Mode
        {
            get => _mode;
            set
            {
                // The dependent notifications, the tab highlighting and the analytics call only
                // run when SetProperty reports a real change, so picking the current tab again
                // does nothing.
                if (SetProperty(ref _mode, value))
                {
                    OnPropertyChanged(nameof(EmployeeItems));
                    OnPropertyChanged(nameof(EmptyLabelText));

                    ModeItems.ForEach((modeItem, n) => modeItem.IsSelected = (int)Mode == n);

                    TrackTab();
                }
            }
        }

        public enum ViewMode
        {
            Working,
            Off
        }

        public void OnAppearing()
        {
            // Only the first appearance triggers a load. Later appearances keep the lists already
            // fetched, and OnAppResume is the path that refreshes them.
            if (IsFirstLoad)
            {
                PopulateData();
            }
        }

        public override void OnAppResume()
        {
            base.OnAppResume();
            PopulateData();
        }

        protected override async Task PopulateDataAsync()
        {
            // The initial tab is reported here, because the Mode setter only reports changes and
            // never runs for the default value.
            if (IsFirstLoad)
            {
                TrackTab();
            }

            await base.PopulateDataAsync().ConfigureAwait(false);

            var result = await EmployeeListService.GetCoworkersData(ShiftId, IsMyShift).ConfigureAwait(false);
            if (result.Success)
            {
                // Item1 becomes the working list, sorted case-insensitively by name. Item2 becomes
                // the off list, with available people first and then by name. For example, an
                // unavailable "Al" sorts after an available "Zoe".
                _coworkerItems = result.Data.Item1.Select(CoworkerShiftItemViewModel.FromModel)
                    .OrderBy(x => x.Name.ToLower())
                    .OfType<BaseViewModel>()
                    .ToList();
                _availableCoworkerItems = result.Data.Item2.Select(CoworkerItemViewModel.FromModel)
                    .OrderByDescending(x => x.IsAvailable).ThenBy(x => x.Name.ToLower())
                    .OfType<BaseViewModel>().ToList();
                OnPropertyChanged(nameof(EmployeeItems));
            }
            else
            {
                // On failure both lists keep their previous contents, which is null on a first
                // load.
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }
        }

        private void TrackTab()
        {
            AnalyticsService.TrackScreen($"Coworkers.{Mode}");
        }
    }
}

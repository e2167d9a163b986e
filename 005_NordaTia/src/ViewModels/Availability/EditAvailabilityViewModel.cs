/*
 * Lets the user edit the default weekly availability as a flat list of row view models built from
 * a DefaultAvailabilityWeekModel, then passes the edited rows to a start-date page. The week comes
 * either from MyTimeService in PopulateDataAsync or from a caller of SetData. Each change to one
 * day goes through CalculateAndUpdateAvailabilities, which asks the service to recalculate that
 * day and splices the returned rows back into Items in place of the old ones. Static state links
 * pages: AddAvailabilityViewModel.Result is consumed on appearing, and NeedPopulateData asks for a
 * reload the next time the page appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Services;
using Common.ViewModels;
using Core.Collections;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using NordaTia.Pages.Availability;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyTime.Availability;
using NordaTia.ViewModels.MyTime.AddAvailability;

namespace NordaTia.ViewModels.Availability
{
    [AnalyticsPage("EditAvailability")]
    public class EditAvailabilityViewModel: BaseAvailabilityViewModel
    {
        private ICommand _deleteAvailabilityCommand;
        private ICommand _nextCommand;
        /// <summary>
        /// Last loaded or set week; its Days are refreshed from Items only when GetAvailabilityData
        /// is called.
        /// </summary>
        private DefaultAvailabilityWeekModel _availabilityData;

        protected MyTimeService MyTimeService { get; }

        /// <summary>
        /// Static so another page can request a reload of this one; OnAppearing clears it once it
        /// has reloaded.
        /// </summary>
        public static bool NeedPopulateData { get; set; }
        public ExtendedObservableCollection<BaseViewModel> Items { get; set; } = new ExtendedObservableCollection<BaseViewModel>();
        public ICommand DeleteAvailabilityCommand => _deleteAvailabilityCommand ?? (_deleteAvailabilityCommand = new ThreadSafeCommand(OnDeleteAvailabilityCommand));
        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new ThreadSafeCommand(OnNextCommand));

        protected override bool IsCancelOnBackButton => true;

        public EditAvailabilityViewModel()
        {
            MyTimeService = IoC.Container.Resolve<MyTimeService>();
            PageTitle = Labels.EditAvailabilityTitle;
        }

        public void SetData(DefaultAvailabilityWeekModel availabilityData)
        {
            _availabilityData = availabilityData;
            Items.Clear();
            if (availabilityData != null)
            {
                // The helper may return rows other than DefaultAvailabilityItemViewModel. Only
                // those rows get the delete command, and only they are read back by
                // GetDefaultAvailabilityModels.
                var items = AvailabilityHelper.GetAvailabilityItems(availabilityData.Days, false);
                foreach (var baseViewModel in items)
                {
                    var viewModel = baseViewModel as DefaultAvailabilityItemViewModel;
                    if (viewModel != null)
                    {
                        viewModel.DeleteCommand = DeleteAvailabilityCommand;
                    }
                }
                Items.AddRange(items);
            }
        }

        public override async void OnAppearing()
        {
            base.OnAppearing();

            // A result left by the add-availability page is applied once and then cleared, so it
            // is not merged again on a later appearance.
            if (AddAvailabilityViewModel.Result != null)
            {
                await CalculateAndUpdateAvailabilities(AddAvailabilityViewModel.Result).ConfigureAwait(false);
                AddAvailabilityViewModel.Result = null;
            }

            if (NeedPopulateData)
            {
                PopulateData();
                NeedPopulateData = false;
            }
        }

        public DefaultAvailabilityWeekModel GetAvailabilityData()
        {
            var data = _availabilityData;
            if (data != null)
            {
                var models = GetDefaultAvailabilityModels();
                foreach (var availabilityDayModel in data.Days)
                {
                    // Rows are matched to days by DayOfWeek, so a day with no rows gets an empty
                    // list.
                    availabilityDayModel.AvailabilitiesForDay = models.Where(model => model.DayOfWeek == availabilityDayModel.DayOfWeek).ToList();
                }
            }
            return data;
        }

        protected override async Task PopulateDataAsync()
        {
            await base.PopulateDataAsync().ConfigureAwait(false);
            var result = await MyTimeService.GetDefaultAvailabilityWeekAsync().ConfigureAwait(false);
            if (result.Success)
            {
                _availabilityData = result.Data;
                SetData(_availabilityData);
            }
            else
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }
        }

        protected override void OnStateRestoration(bool isAppResume)
        {
            if (isAppResume)
            {
                PopulateData();
            }
            else
            {
                NeedPopulateData = true;
            }
        }

        private async void OnNextCommand()
        {
            DateTime defaultStartDate;
            if (_availabilityData != null)
            {
                var availabilityStartDate = _availabilityData.AvailabilityStartDate;
                var allowedWeekStartDates = _availabilityData.AllowedWeekStartDates;
                // The stored start date is kept only if it is still an allowed week start;
                // otherwise the first allowed date after today is used, and First throws if there
                // is none. Example: if the stored date is not in the list and the allowed dates
                // are last Monday and next Monday, next Monday is chosen.
                defaultStartDate = availabilityStartDate.HasValue && allowedWeekStartDates.Contains(availabilityStartDate.Value) ? availabilityStartDate.Value : allowedWeekStartDates.First(time => time > DateTime.Today);
                await Nav.Instance.Push(() => new StartDatePage(defaultStartDate, allowedWeekStartDates,
                    GetDefaultAvailabilityModels())).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Deleting is done by recalculating the row's day as if that row were Available.
        /// </summary>
        private async void OnDeleteAvailabilityCommand(object item)
        {
            var viewModel = (DefaultAvailabilityItemViewModel) item;
            var previousType = viewModel.Model.AvailabilityType;
            viewModel.Model.AvailabilityType = AvailabilityType.Available;
            await CalculateAndUpdateAvailabilities(viewModel.Model);
            // On success the day's rows are replaced by new view models, so this one is gone. If
            // it is still in Items the recalculation failed, and its original type is restored.
            if (Items.Contains(viewModel))
            {
                viewModel.Model.AvailabilityType = previousType;
            }
        }

        private async Task CalculateAndUpdateAvailabilities(DefaultAvailabilityModel availabilityModel)
        {
            IsLoading = true;
            var result = await MyTimeService.CalculateAvailabilitiesForDayAsync(GetDefaultAvailabilityModels(), availabilityModel);
            if (result.Success)
            {
                var dayOfWeek = result.Data.DayOfWeek;
                // Skips every row up to the first item row for the recalculated day, then takes
                // the run of consecutive rows for that day. Example: given [header, Mon, Mon,
                // header, Tue] and Tuesday, it skips four rows and takes only the Tue row.
                var toListVeryfyModel =
                    Items.SkipWhile(model =>
                        model is DefaultAvailabilityItemViewModel viewModel && viewModel.DayOfWeek != dayOfWeek ||
                        !(model is DefaultAvailabilityItemViewModel)).TakeWhile(model =>
                        model is DefaultAvailabilityItemViewModel viewModel && viewModel.DayOfWeek == dayOfWeek)
                        .ToList();
                // The new rows are inserted where the old run started; First throws if Items holds
                // no row for that day.
                var index = Items.IndexOf(toListVeryfyModel.First());
                Items.RemoveRange(toListVeryfyModel);
                int i = 0;
                var baseViewModels = new List<BaseViewModel>();
                foreach (var model in result.Data.AvailabilitiesForDay)
                {
                    // Only the first row of the day gets IsFirst, and each row shares this page's
                    // delete command.
                    var itemViewModel = new DefaultAvailabilityItemViewModel(false)
                    {
                        Model = model,
                        IsFirst = i == 0,
                        DeleteCommand = DeleteAvailabilityCommand
                    };
                    baseViewModels.Add(itemViewModel);
                    i++;
                }
                Items.InsertRange(index, baseViewModels);
            }
            else
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }
            IsLoading = false;
        }

        /// <summary>
        /// Collects the models of all item rows in list order and skips rows of other types.
        /// </summary>
        private IList<DefaultAvailabilityModel> GetDefaultAvailabilityModels()
        {
            return Items.Where(model => model is DefaultAvailabilityItemViewModel).Cast<DefaultAvailabilityItemViewModel>().Select(model => model.Model).ToList();
        }
    }
}

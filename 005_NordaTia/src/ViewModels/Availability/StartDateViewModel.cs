/*
 * Lets the user pick the start date for a default availability week and submits that date together
 * with the edited rows passed to SetData. SetData keeps the future dates, picks the first
 * selection and builds year-grouped date rows that share SelectDateTimeCommand. Save submits
 * through MyTimeService, sets flags on AvailabilityTabViewModel, removes the penultimate page and
 * goes back.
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
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Models.MyTime;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyTime.Availability;

namespace NordaTia.ViewModels.Availability
{
    [AnalyticsPage("AvailabilityStartDate")]
    public class StartDateViewModel : BaseAvailabilityViewModel
    {
        protected readonly MyTimeService MyTimeService;
        private List<DateTimeGroupingViewModel> _items;
        private ICommand _selectDateTimeCommand;
        /// <summary>
        /// Save reads this backing field directly; setting it through SelectedDate also refreshes
        /// SelectedDateText.
        /// </summary>
        private DateTime _selectedDate;

        public ICommand SelectDateTimeCommand => _selectDateTimeCommand ?? (_selectDateTimeCommand = new ThreadSafeCommand(OnSelectDateTimeCommand));

        public DateTime SelectedDate
        {
            get => _selectedDate;
            set
            {
                _selectedDate = value;
                // SelectedDateText is derived from this value, so its change has to be raised
                // here.
                OnPropertyChanged(nameof(SelectedDateText));
            }
        }

        public string SelectedDateText => SelectedDate.ToShortDateString();

        public List<DateTimeGroupingViewModel> Items { get => _items; set => SetProperty(ref _items, value); }
        public IList<DefaultAvailabilityModel> Availabilities { get; private set; }
        public IList<DateTime> AvailableDates { get; private set; }

        public StartDateViewModel()
        {
            PageTitle = Labels.StartDateTitle;
            MyTimeService = IoC.Container.Resolve<MyTimeService>();
        }

        public void SetData(DateTime defaultStartDate, IList<DateTime> availableDates, IList<DefaultAvailabilityModel> defaultAvailabilityModels)
        {
            // Only dates later than the current moment are kept here; they supply the fallback
            // selection.
            AvailableDates = availableDates.Where(time => time > DateTime.Now).ToList();
            Availabilities = defaultAvailabilityModels;
            // A default that is not in the future falls back to the first selectable date.
            // With an empty list this gives DateTime's default value.
            SelectedDate = defaultStartDate > DateTime.Now ? defaultStartDate : AvailableDates.FirstOrDefault();
            // The groups are built from the full list as given, one group per year, and each group
            // keeps the input order.
            var grouping = availableDates.GroupBy(time => time.Year).ToList();
            Items = grouping.Select(times =>
            {
                // A date row starts selected when it equals SelectedDate, and it shows a separator
                // unless it equals the last date of its group.
                return new DateTimeGroupingViewModel(times.Key, times.Select(time => new DateTimeItemViewModel(time,
                    SelectDateTimeCommand)
                {
                    IsSelected = time == SelectedDate,
                    NeedShowSeparator = (time != times.LastOrDefault())
                }).ToList());
            }).ToList();
        }

        public override async Task Save(object arg)
        {
            IsLoading = true;
            var result = await MyTimeService.SubmitDefaultAvailabilityAsync(Availabilities, _selectedDate).ConfigureAwait(false);
            IsLoading = false;
            if (result.Success)
            {
                // A conflict with a shift still counts as a successful submit, and the alert only
                // informs the user.
                if (result.Data.AvailabilityInConflictWithShift)
                {
                    await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await BaseApp.NavPage.DisplayAlert(Labels.Alert, string.Format(Labels.AvailabilityOverlapsShift, SelectedDateText, Labels.AvailabilitySubmitSuccess), CommonLabels.Ok).ConfigureAwait(false)).ConfigureAwait(false);    
                }
                
                // These static flags tell the availability tab to report success and to reload the
                // next time it appears.
                AvailabilityTabViewModel.AvailabilitySubmittedSuccessfully = true;
                AvailabilityTabViewModel.PopulateOnAppearing = true;
                // The penultimate page is removed on the main thread before Back closes this page.
                await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await Nav.Instance.RemovePenultimate(1).ConfigureAwait(false)).ConfigureAwait(false);
                Back();
            }
            else
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }
        }

        protected override async void OnStateRestoration(bool isAppResume)
        {
            // On restoration this page is popped and the edit page is told to reload its week,
            // because the rows passed in earlier are not rebuilt here.
            EditAvailabilityViewModel.NeedPopulateData = true;
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () => await Nav.Instance.Pop(false).ConfigureAwait(false)).ConfigureAwait(false);
        }

        private void OnSelectDateTimeCommand(object item)
        {
            var viewModel = (DateTimeItemViewModel) item;
            SelectedDate = viewModel.Value;
            // Rows in every year group are cleared first, so only the chosen date stays selected.
            foreach (var items in Items)
            {
                foreach (var dateTimeItemViewModel in items)
                {
                    dateTimeItemViewModel.IsSelected = false;
                }
            }
            viewModel.IsSelected = true;
        }
    }
}

/*
 * Builds a week-based detail screen in which a date range drives loading and subclasses fill in
 * the week's content. Setting DateRangeViewModel runs the ConfigDateRangeViewModel hook. Each
 * reload first runs the base load, then loads the date range, and calls PopulateContentAsync only
 * if that range loaded. OnAppearing shows any pending static toast once and reloads, unless
 * PopulateOnAppearing was cleared to skip a single reload.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Extensions;
using Common.Infrastructure;
using Common.UI.CustomControls;
using Common.ViewModels;
using NordaTia.Analytics;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.Shared;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public abstract class BaseWeekViewModel : BaseDetailPageViewModel
    {
        /// <summary>
        /// Static, so a message set from anywhere is shown by whichever week page appears next,
        /// then cleared.
        /// </summary>
        public static string ToastMessage { get; set; }

        DateTime _refreshTime = DateTime.Now;

        DateRangeViewModel _dateRangeViewModel;
        string _headerLabelText;

        /// <summary>
        /// Falls back to today while no date range view model is assigned.
        /// </summary>
        public DateTime Date => DateRangeViewModel?.CurrentDate ?? DateTime.Today;

        public DateRangeViewModel DateRangeViewModel
        {
            get => _dateRangeViewModel;
            set
            {
                _dateRangeViewModel = value;
                // Runs on every assignment, so subclasses can adjust each new range object.
                ConfigDateRangeViewModel();
            }
        }

        public string HeaderLabelText
        {
            get => _headerLabelText;
            set => SetProperty(ref _headerLabelText, value);
        }

        public DateTime RefreshTime
        {
            get => _refreshTime;
            set => SetProperty(ref _refreshTime, value);
        }

        /// <summary>
        /// Created lazily on first access, then reused; each run logs a refresh event for this page
        /// before reloading.
        /// </summary>
        public override ICommand RefreshCommand =>
            _refreshCommand ?? (_refreshCommand = new ThreadSafeCommand(() =>
            {
                AnalyticsService.TrackEvent(new RefreshEvent(this.GetPageName()));
                PopulateData();
            }, 300, false));

        public bool PopulateOnAppearing { get; set; } = true;
        
        public void OnAppearing()
        {
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                ToastView.ShowToast(ToastMessage, Styles.ToastViewStyle, 3000);
                ToastMessage = null;
            }

            // A false flag skips exactly one reload and is reset, so the next appearance reloads
            // again.
            if (PopulateOnAppearing) PopulateData();
            else
            {
                PopulateOnAppearing = true;
            }
        }

        protected virtual void ConfigDateRangeViewModel()
        {
        }

        protected override async Task PopulateDataAsync()
        {
            await base.PopulateDataAsync().ConfigureAwait(false);
            // Content is fetched only when the range loaded, so PopulateContentAsync can rely on
            // InDate and OutDate.
            var loaded = await DateRangeViewModel.LoadDateRange().ConfigureAwait(false);
            if (loaded)
            {
                await PopulateContentAsync().ConfigureAwait(false);
            }
        }

        protected abstract Task PopulateContentAsync();
    }
}

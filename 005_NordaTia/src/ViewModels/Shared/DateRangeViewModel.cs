/*
 * Keeps the date range shown on a schedule page and steps it backward or forward. Initialize sets
 * the anchor date, callback and page name. LoadDateRange asks MyScheduleService.GetWeekAsync for
 * the range containing CurrentDate and stores its bounds in InDate and OutDate. PrevCommand and
 * NextCommand move CurrentDate just outside those bounds, force a reload, and call the callback
 * only after that load succeeds. The arrow flags and the DateRange text are all derived from
 * InDate and OutDate.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common.Analytics;
using Common.Infrastructure;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Services;
using Common.ViewModels;
using NordaTia.Analytics;
using NordaTia.Infrastructure.DataServices;

namespace NordaTia.ViewModels.Shared
{
    public class DateRangeViewModel : BaseViewModel
    {
        /// <summary>
        /// Lets LoadDateRange return early while a range is held; UpdateDateRange clears it to
        /// force a fresh fetch.
        /// </summary>
        private bool _isDateRangeLoaded;
        private Action _dateRangeUpdatedAction;
        private ICommand _prevCommand;
        private ICommand _nextCommand;
        private string _pageName;

        protected MyScheduleService MyScheduleService { get; } = IoC.Container.Resolve<MyScheduleService>();
        
        protected IErrorHandler ErrorHandler { get; } = IoC.Container.Resolve<IErrorHandler>();
        
        public DateTime InDate { get; private set; }

        public DateTime OutDate { get; private set; }

        public DateTime CurrentDate { get; private set; }

        /// <summary>
        /// Empty until a range has loaded. With placeholders the formats are: same month gives "MMM
        /// d - d, yyyy", different months give "MMM d - MMM d, yyyy", and different years give "MMM
        /// d, yyyy - MMM d, yyyy". Month abbreviations follow the current culture.
        /// </summary>
        public string DateRange
        {
            get
            {
                var dateRange = string.Empty;
                if (InDate != default(DateTime))
                {
                    var startDate = $"{InDate:MMM} {InDate.Day}";
                    var endDate = $"{OutDate.Day}, {OutDate.Year}";
                    if (InDate.Year != OutDate.Year)
                    {
                        dateRange = $"{startDate}, {InDate.Year} - {OutDate:MMM} {endDate}";
                    }
                    else
                    {
                        if (InDate.Month != OutDate.Month)
                        {
                            dateRange = $"{startDate} - {OutDate:MMM} {endDate}";
                        }
                        else
                        {
                            dateRange = startDate + " - " + endDate;
                        }
                    }
                }

                return dateRange;
            }
        }

        /// <summary>
        /// Needs a loaded range. When past dates are disallowed it stays enabled only while InDate
        /// is after today, so a step back lands on a range ending on or after today.
        /// </summary>
        public bool IsLeftArrowEnabled => InDate != default(DateTime) && (IsPastDatesAvailable || InDate > DateTime.Today);

        /// <summary>
        /// Mirror rule: with future dates disallowed it is enabled only while OutDate is before
        /// today, so the next range starts on or before today.
        /// </summary>
        public bool IsRightArrowEnabled => OutDate != default(DateTime) && (IsFutureDatesAvailable || OutDate < DateTime.Today);

        public bool IsPastDatesAvailable { get; set; } = true;

        public bool IsFutureDatesAvailable { get; set; } = true;

        public ICommand PrevCommand => _prevCommand ?? (_prevCommand = new ThreadSafeCommand(
                                           () =>
                                           {
                                               // The command checks the flag itself, so executing
                                               // it while the arrow is disabled does nothing.
                                               if (IsLeftArrowEnabled)
                                               {
                                                   // An analytics event is sent only when Initialize
                                                   // received a page name; the event's first argument
                                                   // is true here and false in NextCommand.
                                                   if (!string.IsNullOrEmpty(_pageName))
                                                   {
                                                       AnalyticsService.Instance.TrackEvent(
                                                           new NavigationEvent(true, _pageName));
                                                   }

                                                   UpdateDateRange(false);
                                               }
                                           }));

        public ICommand NextCommand => _nextCommand ?? (_nextCommand = new ThreadSafeCommand(
                                           () =>
                                           {
                                               if (IsRightArrowEnabled)
                                               {
                                                   if (!string.IsNullOrEmpty(_pageName))
                                                   {
                                                       AnalyticsService.Instance.TrackEvent(
                                                           new NavigationEvent(false, _pageName));
                                                   }

                                                   UpdateDateRange(true);
                                               }
                                           }));

        public void Initialize(DateTime date, Action dateRangeUpdatedAction, string pageName = null)
        {
            CurrentDate = date;
            _dateRangeUpdatedAction = dateRangeUpdatedAction;
            _pageName = pageName;
        }

        /// <summary>
        /// Returns true without a service call while a range is held. On failure the error is
        /// shown, InDate and OutDate keep their old values, and false is returned so the next call
        /// retries.
        /// </summary>
        public async Task<bool> LoadDateRange()
        {
            if (!_isDateRangeLoaded)
            {
                var result = await MyScheduleService.GetWeekAsync(CurrentDate).ConfigureAwait(false);
                _isDateRangeLoaded = result.Success;
                if (_isDateRangeLoaded)
                {
                    InDate = result.Data.StartDate;
                    OutDate = result.Data.EndDate;

                    OnPropertyChanged(nameof(DateRange));
                }
                else
                {
                    await ErrorHandler.ShowErrorAsync(result).ConfigureAwait(false);
                }

                // The arrow flags are re-announced after success and failure alike.
                OnPropertyChanged(nameof(IsLeftArrowEnabled));
                OnPropertyChanged(nameof(IsRightArrowEnabled));
            }

            return _isDateRangeLoaded;
        }

        private async Task UpdateDateRange(bool forward)
        {
            // One day past OutDate, or one day before InDate, puts CurrentDate inside the adjacent
            // range; for example, a range ending on day 14 gives day 15.
            CurrentDate = forward ? OutDate.AddDays(1) : InDate.AddDays(-1);
            // Cleared so that LoadDateRange fetches instead of reusing the current bounds. If that
            // fetch fails, CurrentDate has moved but the bounds have not, so the next step is
            // computed from the unchanged bounds.
            _isDateRangeLoaded = false;
            var loaded = await LoadDateRange().ConfigureAwait(false);

            if (loaded)
            {
                // The callback runs only after a successful load, so the caller sees the new
                // InDate and OutDate.
                _dateRangeUpdatedAction?.Invoke();
            }
        }
    }
}

/*
 * Loads the schedule shifts for the week chosen in DateRangeViewModel and shows them grouped by
 * date, with total hours, a shared-location header and the time of the last refresh.
 * PopulateDataAsync loads the range and fetches shifts from InDate to OutDate. It then fills the
 * summary fields before Items, so the notifications raised by Items read the new values. Swipe
 * actions on each row lead to take-back here or to the offer and swap pages, and a success message
 * left in the static ToastMessage is shown on the next load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Analytics;
using Common.Extensions;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using NordaTia.Analytics;
using NordaTia.Enums;
using NordaTia.Infrastructure;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Shift;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using System.Windows.Input;
using Common.Models;
using Common.Services;

namespace NordaTia.ViewModels.MySchedule
{
    [AnalyticsPage("MySchedule")]
    public class MyScheduleViewModel : BaseDetailPageViewModel
    {
        /// <summary>
        /// Static, so another page can leave a message that the next load of any instance shows and
        /// then clears.
        /// </summary>
        public static string ToastMessage { get; set; }

        /// <summary>
        /// Captured at construction and at each load of the shifts; RefreshedAtTime formats it as
        /// a short time, for example "Refreshed at 3:45 PM".
        /// </summary>
        private DateTime _refreshTime = DateTime.Now;
        private MyScheduleService MyScheduleService { get; } = IoC.Container.Resolve<MyScheduleService>();
        private IList<ShiftGroupViewModel> _items;
        private double? _totalHours;
        private bool _isLocationHeaderVisible;
        private string _locationName;
        private ICommand _takeBackCommand;

        public DateRangeViewModel DateRangeViewModel { get; set; }
        public DateTime Date { private get; set; }

        public MyScheduleViewModel()
        {
            // Started without awaiting, so construction does not wait on the check.
            PeriodicalActionsHelper.CheckOsCompatibilityAsync();
        }

        public IList<ShiftGroupViewModel> Items
        {
            get => _items;

            set
            {
                // RefreshedAtTime is raised here because PopulateDataAsync updates _refreshTime
                // and _totalHours just before it assigns Items.
                if (SetProperty(ref _items, value))
                {
                    OnPropertyChanged(nameof(TotalHours));
                    OnPropertyChanged(nameof(RefreshedAtTime));
                }
            }
        }

        public string TotalHours
        {
            get
            {
                // Blank when there are no groups or no total yet, so nothing shows until a load
                // succeeds.
                if (Items == null || !Items.Any() || !_totalHours.HasValue)
                {
                    return string.Empty;
                }

                return $"{ Labels.TotalHours } { _totalHours.Value.ToNumberString() }";
            }
        }

        public bool IsLocationHeaderVisible
        {
            get => _isLocationHeaderVisible;
            set
            {
                SetProperty(ref _isLocationHeaderVisible, value);
            }
        }

        public string LocationName
        {
            get => _locationName;
            set
            {
                SetProperty(ref _locationName, value);
            }
        }

        public string RefreshedAtTime
        {
            get { return string.Format(Labels.RefreshedAt, _refreshTime.ToString("t")); }
        }

        protected override async Task PopulateDataAsync()
        {
            PageTitle = Labels.MySchedule;

            // Runs once: the range starts at Date (today, or the restored date), with PopulateData
            // as the callback when the arrows change the week.
            if (IsFirstLoad)
            {
                DateRangeViewModel.Initialize(Date, PopulateData);
            }

            // A toast set by take-back, offer or swap is shown once on the reload that follows it.
            if (!string.IsNullOrEmpty(ToastMessage))
            {
                ToastView.ShowToast(ToastMessage, NordaTia.Resources.AppResources.Styles.ToastViewStyle, 3000);
                ToastMessage = null;
            }

            await base.PopulateDataAsync().ConfigureAwait(false);

            // Shifts are only fetched when the date range loads, so a failed range load leaves
            // the list as it was.
            if (await DateRangeViewModel.LoadDateRange().ConfigureAwait(false))
            {
                var result = await MyScheduleService.GetMyScheduleForDateRangeAsync(DateRangeViewModel.InDate, DateRangeViewModel.OutDate).ConfigureAwait(false);
                if (result.Success)
                {
                    _refreshTime = DateTime.Now;
                    // Summed across every returned shift; for example, shifts of 8 and 7.5 hours
                    // give 15.5 before ToNumberString formats it.
                    _totalHours = result.Data.Sum(x => x.Hours);

                    // The location header shows only when every shift is at one location.
                    var locationNames = result.Data.Select(x => x.LocationName).Distinct();
                    LocationName = locationNames.FirstOrDefault();
                    // Shifts at A and A give one name, so the header shows A. Shifts at A and B
                    // give two, so the header hides while LocationName still holds A. No shifts
                    // give null and a hidden header.
                    IsLocationHeaderVisible = locationNames.Count() == 1;

                    // TakeBackCommand is set before Model, because setting Model builds the swipe
                    // actions from it.
                    Items = ShiftGroupHelper.CreateGroups(result.Data, AppSettings.Instance.UserControls.MessageCenterEnabled, shiftModel => new ShiftItemViewModel
                    {
                        TakeBackCommand = TakeBackCommand,
                        Model = shiftModel
                    }, LoadShiftNote);
                }
                else
                {
                    // On failure the previous Items, total and refresh time stay as they were.
                    await BaseApp.ShowError(result, null).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Passed to each group as its note callback; it fetches the notes for that date and hands
        /// them to ShiftNotesHelper together with this view model.
        /// </summary>
        private async Task LoadShiftNote(DateTime date)
        {
            await ShiftNotesHelper
                .LoadShiftNote(MyScheduleService.GetShiftNotesAsync(date, true), date, this, true)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Logs a RefreshEvent with this page's name, then reloads through the same PopulateData
        /// path as any other load.
        /// </summary>
        public override ICommand RefreshCommand => _refreshCommand ??
            (_refreshCommand = new ThreadSafeCommand(() =>
            {
                AnalyticsService.TrackEvent(new RefreshEvent(this.GetPageName()));
                this.PopulateData();
            }, 300));

        public ICommand TakeBackCommand => _takeBackCommand ??
            (_takeBackCommand = new ThreadSafeCommand(async (object model) =>
            {
                // Closes any open swipe menu first, so the row does not stay slid open during the
                // request.
                SwipeableCell.HideOpenedSlideMenu();

                var shiftModel = model as ScheduleShiftModel;
                // Parameters other than a ScheduleShiftModel do nothing; each ShiftItemViewModel
                // passes its own Model.
                if (shiftModel != null)
                {
                    IsLoading = true;

                    // Item1 reports whether the take-back succeeded and Item2 whether the list
                    // should reload. They are handled apart, so a reload can follow a failure and
                    // a success can skip the reload.
                    var succeeded = await shiftModel.TakeBack().ConfigureAwait(false);

                    if (succeeded.Item1)
                    {
                        AnalyticsService.TrackEvent(new ShiftEvent(ActionObject.TakeBack, shiftModel.Id));

                        // Not shown here: the static message waits for PopulateDataAsync, which
                        // shows it on the reload that runs when Item2 is true.
                        ToastMessage = Labels.TakeBackSuccess;
                    }

                    if (succeeded.Item2)
                    {
                        this.PopulateData();
                    }
                    else
                    {
                        // Without a reload, the loading flag is turned off here; with a reload, it
                        // stays set for that load.
                        IsLoading = false;
                    }
                }
            }, 300));
    }
}

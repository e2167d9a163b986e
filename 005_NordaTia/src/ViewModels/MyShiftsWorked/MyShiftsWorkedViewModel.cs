/*
 * Drives the screen of shifts worked in a week: it loads the selected range, flattens each day
 * into list cells, and handles approving days one at a time or all at once. Cell callbacks route
 * taps to detail and feedback pages and review taps to ReviewOneDay. Both review paths confirm
 * through an alert on the main thread and then go through ApplyApprove, which calls the service,
 * refreshes the side menu and reports success. The Review All button's visibility is recomputed
 * after loading and after each approval from the IsReviewed and IsReviewAvailable flags of the day
 * cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Analytics;
using Common.Extensions;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using Common.ViewModels;
using Core.Extensions;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.MyShiftsWorked;
using NordaTia.Pages.Feedback;
using NordaTia.Pages.MyShiftsWorked;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    [AnalyticsPage(nameof(MyShiftsWorked))]
    public class MyShiftsWorkedViewModel : BaseWeekViewModel
    {
        protected MyShiftsWorkedService MyShiftsWorkedService;

        public ICommand ReviewAllCommand { get; set; }

        IList<BaseViewModel> _items;
        MyShiftsWorkedModel _myShifts;
        bool _isReviewAllButtonVisible;

        /// <summary>
        /// Resolved from the container on each access rather than stored.
        /// </summary>
        SideMenuService SideMenuService => IoC.Container.Resolve<SideMenuService>();

        public MyShiftsWorkedViewModel()
        {
            MyShiftsWorkedService = IoC.Container.Resolve<MyShiftsWorkedService>();
            ReviewAllCommand = new ThreadSafeCommand(async () => await ReviewAll().ConfigureAwait(false), 300, false);
        }

        public IList<BaseViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public bool IsReviewAllButtonVisible
        {
            get => _isReviewAllButtonVisible;
            set => SetProperty(ref _isReviewAllButtonVisible, value);
        }

        public override void PopulateData()
        {
            // Clears the previous week's list, header and button before handing off to the base
            // reload.
            Items = null;
            HeaderLabelText = null;
            IsReviewAllButtonVisible = false;

            base.PopulateData();
        }


        protected override void ConfigDateRangeViewModel()
        {
            base.ConfigDateRangeViewModel();
            // Keeps the range picker from moving past the current period.
            DateRangeViewModel.IsFutureDatesAvailable = false;
        }

        protected override async Task PopulateContentAsync()
        {
            PageTitle = Labels.MyShiftsWorked;

            var result = await MyShiftsWorkedService.GetMyShiftsWorkedAsync(DateRangeViewModel.InDate,
                DateRangeViewModel.OutDate).ConfigureAwait(false);
            if (result.Success)
            {
                // Kept so both review paths can find the day models behind the cells.
                _myShifts = result.Data;
                RefreshTime = DateTime.Now;
                // A total of zero or less leaves the header empty; otherwise it is the label, a
                // space and the formatted total.
                HeaderLabelText = _myShifts.TotalHours > 0
                    ? Labels.TotalHours + " " + _myShifts.TotalHours.ToNumberString()
                    : null;
                // Flattens every day's cells into one list in day order.
                Items = _myShifts.Days.SelectMany(x => DayCellViewModel.GetDayItemViewModels(x, ReviewOneDay, OnItemTapped, OnItemRightAction)).ToList();
                // The button shows only when every day can be reviewed and at least one is still
                // open.
                var anyNotReviewed = Items.OfType<DayCellViewModel>().Any(x => !x.IsReviewed);
                // A single day without review available hides the button for the whole week.
                var anyNotReviewable = Items.OfType<DayCellViewModel>().Any(x => !x.IsReviewAvailable);

                // Items?.Any() also hides the button when the week has no days.
                IsReviewAllButtonVisible = AppSettings.Instance.UserControls.EmployeeShiftAcknowledgeEnabled
                                           && Items?.Any() == true
                                           && anyNotReviewed
                                           && !anyNotReviewable;
            }
            else
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// After pushing the feedback page, the flag stops the next appearance from reloading the
        /// list.
        /// </summary>
        async void OnItemRightAction(WorkedShiftModel model)
        {
            await Nav.Instance.Push(() => new FeedbackPage(model.Feedback, model.IsEligibleForFeedBack)).ConfigureAwait(false);
            PopulateOnAppearing = false;
        }

        async void OnItemTapped(WorkedShiftModel model)
        {
            await Nav.Instance.Push(() => new WorkedShiftDetailsPage(model)).ConfigureAwait(false);
            PopulateOnAppearing = false;
        }

        async Task ReviewOneDay(DateTime laborDate)
        {
            // Matches the tapped cell's date against the loaded model to get that day's totals for
            // the prompt.
            var day = _myShifts.Days.FirstOrDefault(x => x.LaborDate == laborDate);
            var totalHours = ShiftWorkHelper.GetTotalHours(day);
            var totalLumpSum = ShiftWorkHelper.GetTotalLumpSum(day);
            var reviewText = ShiftWorkHelper.GetAllDaysReviewText(totalHours, totalLumpSum);
            var isApprove = false;
            // The alert must be shown on the main thread; isApprove is read only after that
            // invocation has been awaited.
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                isApprove = await BaseApp.NavPage.DisplayAlert(Labels.Review + " " + laborDate.ToString("M"), reviewText, Labels.Approve, CommonLabels.Cancel).ConfigureAwait(false);
            }).ConfigureAwait(false);

            if (isApprove)
            {
                // Only this one day is sent for approval.
                if (await ApplyApprove(new List<DateTime>
                {
                    day.LaborDate
                }).ConfigureAwait(false))
                {
                    var isReviewAllButtonVisible = false;
                    if (Items != null)
                    {
                        var item = Items.OfType<DayCellViewModel>().FirstOrDefault(x => x.Date == laborDate);
                        if (item != null)
                        {
                            item.IsReviewed = true;
                        }
                        // The names read reversed: this is true when any day lacks review
                        // availability, and the next is true when any day is still unreviewed.
                        var allNotReviewed = Items.OfType<DayCellViewModel>().Any(x => !x.IsReviewAvailable);
                        var someReviewed = Items.OfType<DayCellViewModel>().Any(x => !x.IsReviewed);
                        // Visible again only if every day is reviewable and some day remains open,
                        // matching the rule used after loading.
                        isReviewAllButtonVisible = !allNotReviewed && someReviewed;
                    }
                    IsReviewAllButtonVisible = isReviewAllButtonVisible;
                }
            }
        }

        async Task ReviewAll()
        {
            // The prompt shows totals over every loaded day, including days already reviewed.
            var totalHours = _myShifts.Days.Sum(day => ShiftWorkHelper.GetTotalHours(day));
            var totalLumpSum = _myShifts.Days.Sum(day => ShiftWorkHelper.GetTotalLumpSum(day));
            var isApprove = false;
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                isApprove = await BaseApp.NavPage.DisplayAlert(string.Format(Labels.ReviewWeek, DateRangeViewModel.InDate.ToString("M"), DateRangeViewModel.OutDate.ToString("M")), 
                    ShiftWorkHelper.GetAllDaysReviewText(totalHours, totalLumpSum), Labels.Approve, CommonLabels.Cancel).ConfigureAwait(false);
            }).ConfigureAwait(false);

            if (isApprove)
            {
                if (Items != null)
                {
                    // Only days not yet reviewed are sent for approval.
                    var dates = Items.OfType<DayCellViewModel>().Where(x => !x.IsReviewed).Select(x => x.Date).ToList();
                    if (await ApplyApprove(dates).ConfigureAwait(false))
                    {
                        // On success every day cell is marked reviewed and the button is hidden.
                        Items.OfType<DayCellViewModel>().ForEach(x => x.IsReviewed = true);
                        IsReviewAllButtonVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the service's success flag; an error is shown on failure, but the steps below
        /// still run either way.
        /// </summary>
        async Task<bool> ApplyApprove(List<DateTime> dates)
        {
            var result = await MyShiftsWorkedService.ApproveWorkedDays(dates).ConfigureAwait(false);
            if (!result.Success)
            {
                await BaseApp.ShowError(result).ConfigureAwait(false);
            }

            // Reading the setting again after the call means that if it is now off, every cell
            // loses its review option and the button hides, whatever the result.
            if (!AppSettings.Instance.UserControls.EmployeeShiftAcknowledgeEnabled)
            {
                if (Items != null)
                {
                    Items.OfType<DayCellViewModel>().ForEach(x => x.IsReviewAvailable = false);
                    IsReviewAllButtonVisible = false;
                }
            }

            // Side menu information is refreshed after every approval attempt, successful or not.
            await SideMenuService.UpdateSideMenuInfoAsync().ConfigureAwait(false);

            return result.Success;
        }
    }
}

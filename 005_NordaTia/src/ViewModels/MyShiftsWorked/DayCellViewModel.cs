/*
 * Turns one day of worked shifts into the flat list of cell view models a list shows.
 * GetDayItemViewModels emits, in order: the day header cell (from FromModel), an adjusted-hours
 * cell if hours changed, then for each location a location cell, its shift cells, its supplemental
 * wage cells with a gray spacer, and finally one large white spacer. The review callback is
 * captured per day cell and invoked with that cell's Date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Infrastructure;
using Common.ViewModels;
using NordaTia.Models.MyShiftsWorked;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaTia.ViewModels.MyShiftsWorked
{
    public class DayCellViewModel : BaseViewModel
    {
        bool _isReviewed;
        public DateTime Date { get; set; }

        bool _isReviewAvailable;
        public ICommand ReviewCommand { get; set; }
        public bool IsReviewAvailable
        {
            get => _isReviewAvailable;
            set => SetProperty(ref _isReviewAvailable, value);
        }

        public bool IsReviewed
        {
            get => _isReviewed;
            set => SetProperty(ref _isReviewed, value);
        }

        public double TotalHours { get; set; }

        public DayCellViewModel(Func<DateTime, Task> reviewDateAction)
        {
            // The callback gets the Date current when the command runs, not at construction, so
            // setting Date later in an initializer is fine.
            ReviewCommand = new ThreadSafeCommand(async () => await (reviewDateAction?.Invoke(Date)).ConfigureAwait(false), 300, false);
        }

        public static DayCellViewModel FromModel(MyShiftsWorkedDayModel dayModel, Func<DateTime, Task> reviewDateAction)
        {
            return new DayCellViewModel(reviewDateAction)
            {
                Date = dayModel.LaborDate,
                IsReviewAvailable = AppSettings.Instance.UserControls.EmployeeShiftAcknowledgeEnabled &&
                                    dayModel.IsEligibleForAcknowledge,
                IsReviewed = dayModel.IsAdjustmentAcknowledged,
                TotalHours = dayModel.OriginalTotalHours,
            };
        }

        public static IList<BaseViewModel> GetDayItemViewModels(MyShiftsWorkedDayModel dayModel,
            Func<DateTime, Task> reviewDateAction, Action<WorkedShiftModel> onItemTappedAction,
            Action<WorkedShiftModel> onItemRightAction)
        {
            var list = new List<BaseViewModel>
            {
                FromModel(dayModel, reviewDateAction)
            };

            // The adjusted-hours cell sits right after the day header.
            if (dayModel.HoursWereAdjusted)
            {
                list.Add(new AdjustedHoursCellViewModel
                {
                    OriginalHours = dayModel.OriginalTotalHours,
                    AdjustedHours = dayModel.AdjustedTotalHours,
                    HoursVariance = dayModel.Variance,
                });
            }

            foreach (var location in dayModel.WorkedLocations)
            {
                list.Add(new LocationCellViewModel
                {
                    LocationName = location.LocationName,
                });

                location.Shifts?.Select(model => WorkedShiftCellViewModel.FromModel(model, onItemTappedAction, onItemRightAction))?.ForEach(list.Add);
                if (location.Shifts?.Any() == true)
                {
                    ((WorkedShiftCellViewModel)list[list.Count - location.Shifts.Count]).IsFirst = true;
                }
                if (location.SupplementalWages?.Any() == true)
                {
                    location.SupplementalWages.Select(SupplementalWageCellViewModel.FromModel).ForEach(list.Add);
                    // The last location gets a small spacer and others a medium one, since the
                    // large end-of-day spacer follows.
                    var hideSeparator = location == dayModel.WorkedLocations.Last();
                    list.Add(new EmptyCellViewModel
                    {
                        Color = Colors.Background.LightGray,
                        Size = hideSeparator ? EmptyCellViewModel.CellSize.Small : EmptyCellViewModel.CellSize.Medium,
                    });
                }
            }

            // Added once per day, after all locations.
            list.Add(new EmptyCellViewModel
            {
                Color = Color.White,
                Size = EmptyCellViewModel.CellSize.Large,
            });

            return list;
        }
    }
}

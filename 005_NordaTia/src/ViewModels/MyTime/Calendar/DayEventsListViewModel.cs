/*
 * Turns one CalendarDayModel into a flat list of row view models for the day's events: an
 * Availability section, a Time off section and a Shifts section grouped by location. Setting
 * SelectedDay rebuilds the list; depending on the platform it either resets the existing
 * observable collection in place or replaces Items outright. The parent tab supplies the data
 * loader and the cancel, take-back and refresh commands, which are handed down to the rows.
 */
using Common.Infrastructure.Extensions;
using Common.Models;
using Common.ViewModels;
using Core.Collections;
using Core.Extensions;
using NordaTia.Enums;
using NordaTia.Models.MyTime;
using NordaTia.Models.Shift;
using NordaTia.Resources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.MyTime;
using NordaTia.ViewModels.Shared;
using NordaTia.Views.MyTime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using static NordaTia.Models.Enums.AvailabilityType;

namespace NordaTia.ViewModels.MyTime.Calendar
{
    public class DayEventsListViewModel : BaseViewModel
    {
        private CalendarDayModel _selectedDay;
        private ScrolledIndexPathModel _indexPathModel;
        /// <summary>
        /// The in-place update path casts Items to ExtendedObservableCollection, so that path needs
        /// Items to still be that collection type.
        /// </summary>
        private IList<BaseViewModel> _items = DeviceExtensions
            .OnPlatform(new ExtendedObservableCollection<BaseViewModel>());
        private bool _isRefreshing;

        public CalendarDayModel SelectedDay
        {
            get => _selectedDay;
            set
            {
                // A null day leaves Items unchanged. An empty day produces an empty list.
                // Otherwise the list is built by GetItemsViewModels.
                if (SetProperty(ref _selectedDay, value))
                {
                    OnPropertyChanged(nameof(Date));
                    if (SelectedDay != null)
                    {
                        var items = SelectedDay.IsEmpty
                            ? (IList<BaseViewModel>)new List<BaseViewModel>()
                            : GetItemsViewModels(SelectedDay);

                        void UpdateItemsForIos() => UpdateItems(items);
                        void UpdateItemsForAndroid() => Items = items;

                        // One local function resets the existing collection and rewinds the scroll
                        // position; the other assigns a new list. DeviceExtensions.OnPlatform
                        // picks between them.
                        DeviceExtensions.OnPlatform(UpdateItemsForIos, UpdateItemsForAndroid);
                    }
                }
            }
        }

        public ScrolledIndexPathModel IndexPathModel
        {
            get => _indexPathModel;
            set => SetProperty(ref _indexPathModel, value);
        }

        private void UpdateItems(IEnumerable<BaseViewModel> items)
        {
            ((ExtendedObservableCollection<BaseViewModel>)Items).ResetRange(items);
            // After the reset, the scroll position goes back to the top, index (0, 0).
            IndexPathModel = new ScrolledIndexPathModel(0, 0);
        }

        /// <summary>
        /// For a null day, IsEmpty?.== false evaluates false, so Date is null both for no day and
        /// for an empty day.
        /// </summary>
        public DateTime? Date => SelectedDay?.IsEmpty == false
            ? SelectedDay?.Date
            : null;

        public IList<BaseViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public ICommand CancelTimeOffCommand { get; set; }
        public ICommand TakeBackShiftCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        /// <summary>
        /// Write-only from outside; it is handed to each availability row.
        /// </summary>
        public BaseTabViewModel.DataLoader Loader { private get; set; }

        /// <summary>
        /// Sections are added in a fixed order: availability, time off, shifts. Availability gets a
        /// header with no placeholder when it is empty. Time off falls back to a blackout notice or
        /// a "no requests" text. Shifts fall back to a "no shifts" text.
        /// </summary>
        public IList<BaseViewModel> GetItemsViewModels(CalendarDayModel dayModel)
        {
            var items = new List<BaseViewModel>();

            var availabilities = dayModel.Availabilities;

            //remove these two types because this settings hides Preferred time in CalendarDetails page
            if (!AppSettings.Instance.UserControls.PreferredTimeEnabled)
            {
                availabilities = availabilities
                    .Where(a => (a.AvailabilityType != Preferred) && (a.AvailabilityType != PreferredPending))
                    .ToList();
            }

            AddSection(items,
                title: Labels.Availability,
                sectionItems: availabilities.Select(model =>
                    new CalendarAvailabilityItemViewModel { Model = model, Loader = Loader }));

            AddSection(items,
                title: Labels.TimeOff,
                sectionItems: dayModel.TimeOffs.Select(model =>
                    new TimeOffItemViewModel { CancelCommand = CancelTimeOffCommand, Model = model }),
                createEmptyItem: () => dayModel.IsBlackout
                    ? new TextItemViewModel { Text = Labels.BlackoutDay, IsEnabled = true }
                    : (BaseViewModel)new TextItemViewModel { Text = Labels.NoTimeOffRequests });

            AddShiftsSection(items, dayModel.Shifts);
            return items;
        }

        /// <summary>
        /// The header is always added. The items are materialized once. The first one is flagged
        /// IsFirst. An empty section gets the factory's item only if a factory was given.
        /// </summary>
        private static void AddSection(
            IList<BaseViewModel> items,
            string title,
            IEnumerable<BaseMyTimeItemViewModel> sectionItems,
            Func<BaseViewModel> createEmptyItem = null)
        {
            items.Add(new MyTimeGroupHeaderViewModel { Title = title });
            var sectionItemsCollection = sectionItems.ToList();
            if (sectionItemsCollection.Any())
            {
                sectionItemsCollection.First().IsFirst = true;
                items.AddRange(sectionItemsCollection);
            }
            else if (createEmptyItem != null)
            {
                items.Add(createEmptyItem());
            }
        }

        /// <summary>
        /// Groups consecutive shifts by LocationName, so locations A, A, B, A give headers A, B, A.
        /// Every group after the first is preceded by an empty spacer row, and the first shift in
        /// each group is flagged IsFirst.
        /// </summary>
        private void AddShiftsSection(IList<BaseViewModel> items,
            IList<ScheduleShiftModel> shiftModels)
        {
            items.Add(new MyTimeGroupHeaderViewModel { Title = Labels.Shifts });

            string previousLocation = null;
            foreach (var shiftModel in shiftModels)
            {
                // previousLocation starts as null, so a first shift with a null LocationName
                // matches it and is added without a group header.
                if (shiftModel.LocationName != previousLocation)
                {
                    if (shiftModels.First() != shiftModel)
                    {
                        items.Add(new EmptyItemViewModel());
                    }
                    items.Add(new ShiftsGroupHeaderViewModel { Text = shiftModel.LocationName });

                    previousLocation = shiftModel.LocationName;
                    items.Add(new ShiftItemViewModel
                    {
                        TakeBackCommand = TakeBackShiftCommand,
                        Model = shiftModel,
                        IsFirst = true,
                        ActionSource = MenuActionSource.MyTimeCalendar
                    });
                }
                else
                {
                    items.Add(new ShiftItemViewModel
                    {
                        TakeBackCommand = TakeBackShiftCommand,
                        Model = shiftModel,
                        ActionSource = MenuActionSource.MyTimeCalendar
                    });
                }
            }
            // The placeholder is added after the header when the day has no shifts at all.
            if (!shiftModels.Any())
            {
                items.Add(new TextItemViewModel { Text = Labels.NoShifts });
            }
        }
    }
}

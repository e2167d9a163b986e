/*
 * Lays out a month as week rows built from CalendarViewModel.CalendarWeeksViewModels. The first
 * entry becomes a fixed header row; the rest go into a month grid inside a clipping container.
 * Collapsing works by giving the month grid a negative margin so only the current week's row stays
 * in view, with SetMargin clamping the shift at _currentWeekIndex. Changes to the three bindable
 * properties drive everything: a new CalendarViewModel rebuilds the month, and a new
 * SelectedDayModel or a raised filter flag updates selection and colours in every day cell.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Extensions;
using Common.UI.Views;
using NordaTia.Models.MyTime;
using NordaTia.ViewModels.Calendar;
using Xamarin.Forms;

namespace NordaTia.Views.Calendar
{
    public class CalendarMonthView : BaseView
    {
        private double HEADER_ROW_HEIGHT = DeviceExtensions.DeviceValue(22);
        public static double MONTH_VIEW_MIN_HEIGHT = DeviceExtensions.DeviceValue(66);
        public static double ROW_HEIGHT = DeviceExtensions.DeviceValue(46);
        private double _maxHeight;
        private Grid _headerGrid;
        private Grid _monthGrid;
        private int _currentWeekIndex;

        private List<CalendarWeekView> _calendarWeekViews;

        public static BindableProperty CalendarViewModelProperty = BindingHelper.Create<CalendarMonthView, CalendarViewModel>(nameof(CalendarViewModel), null);

        public static BindableProperty SelectedDayModelProperty = BindingHelper.Create<CalendarMonthView, CalendarDayModel>(nameof(SelectedDayModel), null);

        public static BindableProperty IsFilterUpdateRequiredProperty = BindingHelper.Create<CalendarMonthView, bool>(nameof(IsFilterUpdateRequired), false);

        public CalendarViewModel CalendarViewModel
        {
            get { return (CalendarViewModel)GetValue(CalendarViewModelProperty); }
            set { SetValue(CalendarViewModelProperty, value); }
        }
        public CalendarDayModel SelectedDayModel
        {
            get { return (CalendarDayModel)GetValue(SelectedDayModelProperty); }
            set { SetValue(SelectedDayModelProperty,value); }
        }

        public bool IsFilterUpdateRequired
        {
            get { return (bool)GetValue(IsFilterUpdateRequiredProperty); }
            set { SetValue(IsFilterUpdateRequiredProperty, value); }
        }

        /// <summary>
        /// Full expanded height, e.g. five week rows: 5 * ROW_HEIGHT + HEADER_ROW_HEIGHT, which is
        /// 5*46 + 22 = 252 with the DeviceValue inputs.
        /// </summary>
        public double EstimatedHeight => _monthGrid.HeightRequest + _headerGrid.HeightRequest;

        /// <summary>
        /// Halfway between fully expanded and collapsed heights, e.g. (252 + 66) / 2 = 159.
        /// </summary>
        public double SwipeMidPoint => (EstimatedHeight + MONTH_VIEW_MIN_HEIGHT) / 2;

        public double MonthMargin
        {
            // The sum of top and bottom margins, so reading it back returns the total that
            // SetMargin split.
            get => _monthGrid.Margin.Top + _monthGrid.Margin.Bottom;
            set => SetMargin(value);

        }

        public CalendarMonthView()
        {
            // Setting the bindable property raises OnPropertyChanged, so the month is built here
            // through LoadMonth.
            CalendarViewModel = new CalendarViewModel();
        }

        public double ValidateHeight(double height)
        {
            // Clamps to [MONTH_VIEW_MIN_HEIGHT, EstimatedHeight]; the minimum is checked last, so
            // it wins if EstimatedHeight is smaller.
            if (height > EstimatedHeight)
            {
                height = EstimatedHeight;
            }

            if (height < MONTH_VIEW_MIN_HEIGHT)
            {
                height = MONTH_VIEW_MIN_HEIGHT;
            }

            return height;
        }

        public override void Initialize()
        {
            _calendarWeekViews = new List<CalendarWeekView>();
            // Existing grids are reused and cleared rather than replaced, so a rebuild through
            // LoadMonth does not leave stale week views behind.
            _headerGrid = _headerGrid ?? new Grid();
            _monthGrid = _monthGrid ?? new Grid();

            _monthGrid.Children.Clear();
            _headerGrid.Children.Clear();
            Subviews.Clear();

            foreach (var vm in CalendarViewModel.CalendarWeeksViewModels)
            {
                _calendarWeekViews.Add(new CalendarWeekView(vm));
            }

            _headerGrid.RowDefinitions = new RowDefinitionCollection();
            _headerGrid.RowSpacing = 0;
            _headerGrid.HeightRequest = HEADER_ROW_HEIGHT;
            _headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(HEADER_ROW_HEIGHT) });
            // Entry 0 is always the header row, so at least one week view model is required.
            _headerGrid.Children.Add(_calendarWeekViews[0], 0, 0);
            _headerGrid.BackgroundColor = Color.White;
            Subviews.Add(_calendarWeekViews[0]);


            _monthGrid.RowDefinitions = new RowDefinitionCollection();
            _monthGrid.RowSpacing = 0;
            // The header entry is excluded from the month grid height.
            _monthGrid.HeightRequest = (CalendarViewModel.CalendarWeeksViewModels.Count - 1) * ROW_HEIGHT;
            _maxHeight = EstimatedHeight;

            if (CalendarViewModel.IsCollapsed)
            {
                // The week index must be set before MonthMargin, since SetMargin uses it to clamp
                // the top margin.
                SetCurrentWeekIndex();
                MonthMargin = MONTH_VIEW_MIN_HEIGHT - EstimatedHeight;
            }
            else
            {
                _monthGrid.Margin = new Thickness(0);
            }

            for (int i = 1; i < _calendarWeekViews.Count; i++)
            {
                _monthGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(ROW_HEIGHT) });
                // Week view i goes to grid row i - 1, because entry 0 lives in the header grid.
                _monthGrid.Children.Add(_calendarWeekViews[i], 0, i - 1);
                Subviews.Add(_calendarWeekViews[i]);
            }

            base.Initialize();
        }

        public override void BuildLayout()
		{
            // Clipping hides rows pushed outside the container by a negative margin when
            // collapsed.
            var monthContainer = new ContentView { IsClippedToBounds = true, Content = _monthGrid };
            Content = new StackLayout { Children = { _headerGrid, monthContainer }, Spacing = 0 };
            base.BuildLayout();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == CalendarViewModelProperty.PropertyName)
            {
                // A new view model rebuilds both grids through Initialize and BuildLayout, then
                // recomputes which row is current.
                LoadMonth();
                SetCurrentWeekIndex();

            }

            if (propertyName == SelectedDayModelProperty.PropertyName && SelectedDayModel != null)
            {
                UpdateMonthWithSelectedDay();
                SetCurrentWeekIndex();
            }

            if (propertyName == IsFilterUpdateRequiredProperty.PropertyName && SelectedDayModel != null && IsFilterUpdateRequired)
            {
                UpdateMonthWithSelectedDay();
                // Resetting the flag lets the next true value count as a change and trigger
                // another refresh.
                IsFilterUpdateRequired = false;
            }
        }

        private void SetMargin(double margin)
        {
            var top = margin;

            // Most negative top allowed: the current row moved to the top. Trace: index 2, margin
            // 66 - 252 = -186, max -92, so top = -92 and bottom = -94, keeping the total at -186.
            var max = _currentWeekIndex * (ROW_HEIGHT) * -1;

            if (top < max)
            {
                top = max;
            }

            var bottom = margin - top;
            _monthGrid.Margin = new Thickness(0, top, 0, bottom);
        }
        private void SetCurrentWeekIndex()
        {
            if (CalendarViewModel != null)
            {
                var currentOrSelectedDay = CalendarViewModel.SelectedDate;


                // skip header row
                for (int i = 1; i < CalendarViewModel.CalendarWeeksViewModels.Count; i++)
                {
                    // Matches on DayOfYear only, and the first matching week wins; the resulting
                    // index skips the header. If nothing matches, _currentWeekIndex keeps its old
                    // value.
                    if (CalendarViewModel.CalendarWeeksViewModels[i].DayViewModels.Any(d => d.Date.DayOfYear == currentOrSelectedDay.DayOfYear))
                    {
                        _currentWeekIndex = i - 1;
                        return;
                    }
                }
            }
        }

        private void LoadMonth()
        {
            if (CalendarViewModel != null)
            {
                Initialize();
                BuildLayout();
            }
        }

        private void UpdateMonthWithSelectedDay(bool forceUpdateColors = true)
        {
            // Static refresh of hidden availability types, run once before any cell recolours.
            CalendarDayViewModel.UpdateHiddenAvailabilityTypes();
            foreach (var calendarWeekView in _calendarWeekViews)
            {
                if (!calendarWeekView.IsHeader)
                {
                    foreach (var calendarDayCell in calendarWeekView.DayViews)
                    {
                        // Exact DateTime equality, so the time parts must match as well as the
                        // day.
                        var isSelected = calendarDayCell.CalendarDayViewModel.Date == SelectedDayModel.Date;
                        calendarDayCell.SetSelected(isSelected, forceUpdateColors);
                    }
                }
            }
        }
    }
}

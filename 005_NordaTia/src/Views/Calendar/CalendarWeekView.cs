/*
 * Renders one week as a single grid row of seven equal star-width columns, with one
 * CalendarDayCell per day view model placed left to right. Each cell is also registered in
 * Subviews, which DayViews reads back for selection updates from the month view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Infrastructure;
using Common.UI.Views;
using NordaTia.ViewModels.Calendar;
using Xamarin.Forms;

namespace NordaTia.Views.Calendar
{
    public class CalendarWeekView : BaseView
    {
        /// <summary>
        /// Builds a new list on every read by casting Subviews; any subview that is not a
        /// CalendarDayCell makes Cast throw.
        /// </summary>
        public List<CalendarDayCell> DayViews => Subviews.Cast<CalendarDayCell>().ToList();

        public bool IsHeader { get; private set; }

        private CalendarWeekViewModel _calendarWeekViewModel;
        private Grid _daysGrid;

        public CalendarWeekView(CalendarWeekViewModel calendarWeekViewModel)
        {
            _calendarWeekViewModel = calendarWeekViewModel;
            IsHeader = false;
        }

        /// <summary>
        /// Only sets IsHeader; no week view model is stored.
        /// </summary>
        public CalendarWeekView(DateTime weekStart)
        {
            IsHeader = true;
        }

        public override void Initialize()
        {
            _daysGrid = new Grid();
            _daysGrid.Margin = new Thickness(10,0,10,0);
            // Forced left-to-right so the day order stays the same under right-to-left layouts.
            _daysGrid.FlowDirection = FlowDirection.LeftToRight;
            _daysGrid.ColumnSpacing = 0;
            _daysGrid.RowSpacing = 0;
            _daysGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            };

            foreach (var dayViewModel in _calendarWeekViewModel.DayViewModels)
            {
                var calendarDayCell = new CalendarDayCell(dayViewModel);
                calendarDayCell.HorizontalOptions = LayoutOptions.Fill;
                calendarDayCell.VerticalOptions = LayoutOptions.Fill;
                // AddHorizontal puts each cell in the next column of row 0, giving the days their
                // order.
                _daysGrid.Children.AddHorizontal(calendarDayCell);
                Subviews.Add(calendarDayCell);
            }

            base.Initialize();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();
            Content = _daysGrid;
        }
    }
}

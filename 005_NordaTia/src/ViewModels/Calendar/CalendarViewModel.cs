/*
 * Builds a month grid: a header row of weekday labels, then up to six week rows that cover the
 * month of the given date. The collapsed state and the selected date live in the app-wide calendar
 * settings, reached through static properties. The model-based constructor writes the model's
 * start weekday into those settings. The parameterless constructor reads it back to build a
 * calendar with no day data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure;
using NordaTia.Models.MyTime;

namespace NordaTia.ViewModels.Calendar;

public class CalendarViewModel : BaseDetailPageViewModel
{
	private const int MAX_WEEKS_PER_MONTH = 6;

	private CalendarModel _calendarModel;
	private ThreadSafeCommand _dayTapCommand;

	public List<CalendarWeekViewModel> CalendarWeeksViewModels { get; set; }

	#region Methods

	public CalendarDayModel GetSelectedDayModel(DateTime selectedDate)
	{
		// With no day data, returns an empty placeholder for the date. Otherwise it matches by
		// date and ignores the time, returning null when no day matches. SingleOrDefault throws if
		// two days share the date.
		return _calendarModel.Days == null ? new CalendarDayModel { IsEmpty = true, Date = selectedDate } : _calendarModel.Days.SingleOrDefault(d => d.Date.Date == selectedDate.Date);
	}

	#endregion

	#region Public Properties

	public static bool IsCollapsed
	{
		get => AppSettings.Instance.CalendarSettings.IsCollapsed;
		set => AppSettings.Instance.CalendarSettings.IsCollapsed = value;
	}

	public static DateTime SelectedDate
	{
		get => AppSettings.Instance.CalendarSettings.SelectedDate;
		set => AppSettings.Instance.CalendarSettings.SelectedDate = value;
	}

	#endregion

	#region Constructors

	public CalendarViewModel(CalendarModel calendarModel, DateTime selectedDate, ThreadSafeCommand dayTapCommand)
	{
		_dayTapCommand = dayTapCommand;
		_calendarModel = calendarModel;
		AppSettings.Instance.CalendarSettings.StartDayOfWeek = calendarModel.StartDayOfWeek;
		BuildMonth(selectedDate);
	}

	public CalendarViewModel()
	{
		_calendarModel = new CalendarModel(AppSettings.Instance.CalendarSettings.StartDayOfWeek);
		var selectedDate = AppSettings.Instance.CalendarSettings.SelectedDate;
		BuildMonth(selectedDate);
	}

	public static CalendarViewModel FromModel(CalendarModel model, DateTime selectedDate, ThreadSafeCommand calendarDayTapCommand)
	{
		var viewModel = new CalendarViewModel(model, selectedDate, calendarDayTapCommand);

		return viewModel;
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Week row n is built around day 1 + 7n of the month. For a 30-day month the sampled days are
	/// 1, 8, 15, 22, 29 and 30, because 36 is clamped to 30.
	/// </summary>
	private void BuildMonth(DateTime dateTime)
	{
		CalendarWeeksViewModels = new List<CalendarWeekViewModel>();
		// Add week header model
		var weekHeaderModel = new CalendarWeekViewModel(_calendarModel, _dayTapCommand);
		CalendarWeeksViewModels.Add(weekHeaderModel);
		// Build rest models
		for (int weekNumber = 0; weekNumber < MAX_WEEKS_PER_MONTH; weekNumber++)
		{
			// Clamping can put two samples in the same week, for example 29 and 30. The check
			// below drops the second row by comparing first-cell dates, and it leaves out the
			// header row, whose dates lie in year 2.
			var dayNumber = 1 + weekNumber * 7;
			var totalDays = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);

			if (dayNumber > totalDays)
				dayNumber = totalDays;

			var currentDate = new DateTime(dateTime.Year, dateTime.Month, dayNumber);
			var weekViewModel = new CalendarWeekViewModel(_calendarModel, currentDate, _dayTapCommand);

			// Don't add week if it's the same as previous one. Just skip it.
			if (!CalendarWeeksViewModels.Any(x => x.DayViewModels[0].Date == weekViewModel.DayViewModels[0].Date && !x.DayViewModels[0].IsWeekHeader))
				CalendarWeeksViewModels.Add(weekViewModel);
		}
	}

	#endregion
}

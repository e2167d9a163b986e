/*
 * Produces one row of seven day cells that starts on the calendar's configured first weekday. One
 * constructor builds the header row from a fixed reference week, so its cells carry only weekday
 * dates. The other builds the row that contains a given date and marks days from other months with
 * -1 so they are hidden. GetWeekStart and GetWeekDays give the number of days to step back to the
 * start of the week.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure;
using Common.ViewModels;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;

namespace NordaTia.ViewModels.Calendar;

public class CalendarWeekViewModel : BaseViewModel
{
	private CalendarModel _calendarModel;
	private ThreadSafeCommand _dayTapCommand { get; set; }

	public List<CalendarDayViewModel> DayViewModels { get; set; }

	public CalendarWeekViewModel(CalendarModel calendarModel, ThreadSafeCommand dayTapCommand)
	{
		_calendarModel = calendarModel;
		this._dayTapCommand = dayTapCommand;
		DayViewModels = new List<CalendarDayViewModel>();

		// January 1 of year 2 is used so that stepping back up to six days stays above
		// DateTime.MinValue, where AddDays would throw.
		var weekStart = GetWeekStart(DateTime.MinValue.AddYears(1), _calendarModel.StartDayOfWeek);
		for (int i = 0; i < 7; i++)
		{
			// Label
			DayViewModels.Add(new CalendarDayViewModel(null, weekStart.AddDays(i), i, _dayTapCommand, true));
		}
	}

	public CalendarWeekViewModel(CalendarModel calendarModel, DateTime dateTime, ThreadSafeCommand dayTapCommand)
	{
		_calendarModel = calendarModel;
		_dayTapCommand = dayTapCommand;
		DayViewModels = new List<CalendarDayViewModel>();
		var weekStart = GetWeekStart(dateTime, _calendarModel.StartDayOfWeek);
		for (int i = 0; i < 7; i++)
		{
			var currentDate = weekStart.AddDays(i);
			CalendarDayModel day = null;
			if (_calendarModel.Days != null)
				day = _calendarModel.Days.FirstOrDefault(x => x.Date.DayOfYear == currentDate.DayOfYear);

			if (currentDate.Month == dateTime.Month)
				DayViewModels.Add(new CalendarDayViewModel(day, currentDate, i, _dayTapCommand));
			else
				DayViewModels.Add(new CalendarDayViewModel(day, currentDate, -1, _dayTapCommand));
		}
	}

	/// <summary>
	/// Reads the offset for the date's weekday and steps back by that many days. With start value 1
	/// the offsets are [6,0,1,2,...], so a Wednesday (3) steps back 2 days.
	/// </summary>
	private DateTime GetWeekStart(DateTime dateTime, WeekDay weekStart)
	{
		var days = GetWeekDays(weekStart);

		var currentDayOfWeek = (int)dateTime.DayOfWeek;
		var offset = days[currentDayOfWeek];

		var weekStartDateTime = dateTime.AddDays(-offset);
		return weekStartDateTime;
	}

	private List<int> GetWeekDays(WeekDay weekStart)
	{
		// Each pass inserts the current seventh entry at the front, so the list grows by one each
		// time. Only indices 0–6 are read, and they form the rotated offsets.
		var days = Enumerable.Range(0, 7).ToList();
		for (var i = 0; i < (int)weekStart; i++)
		{
			var last = days[6];
			days.Insert(0, last);
		}

		return days;
	}
}

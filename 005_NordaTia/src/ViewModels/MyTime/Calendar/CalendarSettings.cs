/*
 * Holds the calendar's view preferences: the first day of the week, the collapsed state, the
 * selected date and four flags that hide kinds of entries. Reset returns the view to today,
 * expanded, and ResetFilter clears all four hiding flags.
 */
using System;
using NordaTia.Models.Enums;

namespace NordaTia.ViewModels.MyTime.Calendar
{
	public class CalendarSettings
	{
		public WeekDay StartDayOfWeek { get; set; }

		public bool IsCollapsed { get; set; }

		public DateTime SelectedDate { get; set; }

		public bool IsShiftHidden { get; set; }
		
		public bool IsNotAvailableHidden { get; set; }
		
		public bool IsPendingAvailableHidden { get; set; }
		
		public bool IsPreferredHidden { get; set; }

		public CalendarSettings()
		{
			// Weeks start on Sunday by default, and Reset leaves this value as it is.
			StartDayOfWeek = WeekDay.Sunday;
			SelectedDate = DateTime.Today;
		}

		public void Reset()
		{
			IsCollapsed = false;
			SelectedDate = DateTime.Today;
		}

		public void ResetFilter()
		{
			IsShiftHidden = false;
			IsNotAvailableHidden = false;
			IsPendingAvailableHidden = false;
			IsPreferredHidden = false;
		}	 
	}
}

/*
 * Builds what one calendar cell shows from a day model: an all-day colour and up to three part-day
 * dot colours. Both leave out the availability types the user hid in the calendar settings. The
 * list of hidden types is static and shared by every cell, and only UpdateHiddenAvailabilityTypes
 * rebuilds it. FillColors runs in the constructor, so the list must be updated before cells are
 * built for new settings to show. Tapping a cell passes its day model to the command handed in by
 * the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common.Infrastructure;
using Common.ViewModels;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using NordaTia.Models.MyTime;
using NordaTia.Infrastructure.Helpers;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Calendar;

public class CalendarDayViewModel : BaseViewModel
{
	private const int MAX_DOT_COUNT = 3;
	/// <summary>
	/// Shared by all instances and empty at start, so nothing is filtered until
	/// UpdateHiddenAvailabilityTypes has run once.
	/// </summary>
	private static IList<AvailabilityType> _hiddenAvailabilityTypes = new List<AvailabilityType>();

	/// <summary>
	/// -1 marks a cell that falls outside the displayed month. IsVisible turns false only for that
	/// value.
	/// </summary>
	private readonly int _dayOfWeek;

	private ICommand _dayTapCommand;
	private ICommand _weekDayTapCommand;

	private CalendarDayModel _calendarDayModel;

	#region Properties

	public DateTime Date { get; set; }

	public bool IsVisible => !(_dayOfWeek == -1);

	public bool IsBlackoutDay => _calendarDayModel == null ? false : _calendarDayModel.IsBlackout;

	public bool IsWeekHeader { get; }

	public Color AllDayColor { get; set; }

	public List<Color> PartDayColors { get; set; } = new List<Color>();

	/// <summary>
	/// Created on first access and reused after that.
	/// </summary>
	public ICommand DayTapCommand => _dayTapCommand ?? (_dayTapCommand = new ThreadSafeCommand(OnDayTap, 300));

	public bool IsEmpty => _calendarDayModel == null ? true : _calendarDayModel.IsEmpty;

	#endregion

	#region Constructors

	public CalendarDayViewModel(CalendarDayModel calendarDayModel, DateTime dateTime, int dayOfWeek, ThreadSafeCommand dateSelectedCommand, bool isWeekHeader = false)
	{
		_calendarDayModel = calendarDayModel;
		_weekDayTapCommand = dateSelectedCommand;
		Date = dateTime;
		_dayOfWeek = dayOfWeek;
		IsWeekHeader = isWeekHeader;
		FillColors();
	}

	#endregion

	#region Methods

	public static void UpdateHiddenAvailabilityTypes()
	{
		var hiddenAvailabilityTypes = new List<AvailabilityType>();
		if (AppSettings.Instance.CalendarSettings.IsNotAvailableHidden)
		{
			hiddenAvailabilityTypes.Add(AvailabilityType.NotAvailable);
			hiddenAvailabilityTypes.Add(AvailabilityType.NotAvailablePending);
		}
		if (AppSettings.Instance.CalendarSettings.IsPendingAvailableHidden)
			hiddenAvailabilityTypes.Add(AvailabilityType.AvailablePending);
		if (AppSettings.Instance.CalendarSettings.IsPreferredHidden)
		{
			hiddenAvailabilityTypes.Add(AvailabilityType.Preferred);
			hiddenAvailabilityTypes.Add(AvailabilityType.PreferredPending);
		}
		// The list is swapped as a whole. Cells that already exist keep their colours until
		// FillColors runs on them again.
		_hiddenAvailabilityTypes = hiddenAvailabilityTypes;
	}

	public void FillColors()
	{
		// Header cells have no model, so AllDayColor keeps its default and PartDayColors stays
		// empty.
		if (_calendarDayModel != null)
		{
			// Get allday color
			AllDayColor = GetAllDayColor();
			// Get part-day colors
			var hasShifts = HasShifts();
			var partDayColors = GetPartDayColors();
			// The shift dot is counted before the overflow check. Three part-day colours plus a
			// shift make 4, which is more than 3, so they collapse into one orange dot and the
			// shift dot is added after it, giving two dots. Two colours plus a shift make 3, so
			// both are kept.
			if (partDayColors.Count + (hasShifts ? 1 : 0) > MAX_DOT_COUNT)
			{
				partDayColors.Clear();
				partDayColors.Add(NordaTia.Resources.AppResources.Colors.Calendar.Orange);
			}
			if (hasShifts)
				partDayColors.Add(AvailabilityType.Shift.GetColor());

			// Sort colors
			partDayColors.Sort(new CalendarColorsComparer());

			// Set
			PartDayColors = partDayColors;
		}
	}

	#endregion

	#region Private methods

	private void OnDayTap()
	{
		if (_weekDayTapCommand != null)
			_weekDayTapCommand.Execute(_calendarDayModel);
	}

	/// <summary>
	/// Falls back to the Available colour when the day has no all-day type or when that type is
	/// hidden.
	/// </summary>
	private Color GetAllDayColor()
	{
		Color availableColor = AvailabilityType.Available.GetColor();
		if (_calendarDayModel.AllDayAvailabilityType.HasValue)
		{
			if (_calendarDayModel.AllDayAvailabilityType.HasValue)
			{
				if (!_hiddenAvailabilityTypes.Contains(_calendarDayModel.AllDayAvailabilityType.Value))
					availableColor = _calendarDayModel.AllDayAvailabilityType.Value.GetColor();
			}
		}
		return availableColor;
	}

	private List<Color> GetPartDayColors()
	{
		var availabilityTypes = _calendarDayModel.Availabilities.Where(m => !m.IsAllDay).Select(a => a.AvailabilityType);
		// Except also drops repeated types, because it returns distinct elements.
		availabilityTypes = availabilityTypes.Except(_hiddenAvailabilityTypes);

		var timeOffs = _calendarDayModel.TimeOffs.Where(m => !m.IsAllDay).ToList();
		// Part-day time-offs are hidden by the same setting that hides NotAvailable.
		if (AppSettings.Instance.CalendarSettings.IsNotAvailableHidden)
			timeOffs.Clear();

		var availabilityColors = availabilityTypes.Select(a => a.GetColor());
		var timeOffsColors = timeOffs.Select(m => m.RequestStatus.GetColor());

		// Distinct merges an availability and a time-off that map to the same colour, so they
		// produce only one dot.
		var union = availabilityColors.Concat(timeOffsColors).Distinct();
		return union.ToList();
	}

	/// <summary>
	/// A day counts as having shifts only if it has at least one shift and shifts are not hidden in
	/// settings.
	/// </summary>
	private bool HasShifts() => _calendarDayModel.Shifts.Any() && !AppSettings.Instance.CalendarSettings.IsShiftHidden;

	#endregion
}

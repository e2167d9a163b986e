/*
 * A checkable row in the calendar-details list for one availability type, with markers and an
 * optional bottom separator. It remembers its check state from construction, so callers can tell
 * whether the user has changed it.
 */
using NordaTia.Models.Enums;
using NordaTia.ViewModels.Shared;
using System;
using System.Collections.Generic;

namespace NordaTia.ViewModels.MyTime.Calendar
{
    public class CalendarDetailsSelectableModel : CheckableItemViewModel
    {
        private bool _hasBottomSeparator;
        private IList<MarkerViewModel> _markers;

        public bool InitialState { get; set; }

        /// <summary>
        /// True once the user has flipped the check away from the state recorded in InitialState.
        /// </summary>
        public bool HasChanges => InitialState != IsChecked;

        /// <summary>
        /// Looks up Model's text as an AvailabilityType name and returns that member's integer
        /// value. For example, a Model whose ToString gives "Shift" yields the Shift member's
        /// value. Any text that does not parse yields 0.
        /// </summary>
        public override long Id => Enum.TryParse(Model.ToString(), out AvailabilityType availabilityType)
            ? (int)availabilityType
            : 0L;

        public string AvailabilityType { get; set; }
        public override string Text => AvailabilityType;

        public IList<MarkerViewModel> Markers
        {
            get => _markers;
            set => SetProperty(ref _markers, value);
        }

        public bool HasBottomSeparator
        {
            get => _hasBottomSeparator;
            set => SetProperty(ref _hasBottomSeparator, value);
        }

        public CalendarDetailsSelectableModel()
        {
            // The constructor runs before any object-initializer assignments, so an IsChecked set
            // in an initializer is not captured here unless InitialState is set too.
            InitialState = IsChecked;
        }
    }
}

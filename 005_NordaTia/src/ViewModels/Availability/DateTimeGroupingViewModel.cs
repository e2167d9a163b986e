/*
 * Holds the date items for one year as a grouped list; the object is itself the list, filled once
 * in the constructor, and Dates returns this same instance.
 */
using System.Collections.Generic;

namespace NordaTia.ViewModels.Availability
{
    public class DateTimeGroupingViewModel : List<DateTimeItemViewModel>
    {
        #region Properties

        public int Year { get; }

        public List<DateTimeItemViewModel> Dates => this;

        #endregion

        #region Constructors

        public DateTimeGroupingViewModel(int year, List<DateTimeItemViewModel> dates)
        {
            Year = year;

            AddRange(dates);
        }

        #endregion
    }
}

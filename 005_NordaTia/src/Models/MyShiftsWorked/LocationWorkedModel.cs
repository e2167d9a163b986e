/*
 * Shifts and supplemental wages worked at one location, grouped under that location's name.
 */
using System.Collections.Generic;

namespace NordaTia.Models.MyShiftsWorked
{
    public class LocationWorkedModel
    {
        public string LocationName { get; set; }

        public IList<WorkedShiftModel> Shifts { get; set; }

        public IList<SupplementalWageModel> SupplementalWages { get; set; }
    }
}

/*
 * A list of worked days with an overall TotalHours figure.
 */
using System.Collections.Generic;

namespace NordaTia.Models.MyShiftsWorked
{
    public class MyShiftsWorkedModel
    {
        public double TotalHours { get; set; }

        public IList<MyShiftsWorkedDayModel> Days { get; set; }
    }
}

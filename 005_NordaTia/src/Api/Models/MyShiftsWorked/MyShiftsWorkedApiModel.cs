/*
 * Top level of the shifts-worked response: an hours total plus the list of day entries.
 */
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyShiftsWorked
{
    public class MyShiftsWorkedApiModel
    {
        public double TotalHours { get; set; }
        public IList<MyShiftsWorkedDayApiModel> Days { get; set; }
    }
}

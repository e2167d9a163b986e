/*
 * Employee list response with the employees and the plain positions, which lack the primary flag.
 */
using System.Collections.Generic;

namespace NordaTia.Api.Models.EmployeeList
{
    public class EmployeeListApiModel
    {
        public IList<EmployeeApiModel> EmployeeList { get; set; }
        public IList<PositionApiModel> Positions { get; set; }
    }
}

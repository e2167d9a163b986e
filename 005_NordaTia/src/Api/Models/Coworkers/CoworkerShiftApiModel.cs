/*
 * One scheduled coworker shift, with the names of the employee, location, position and station;
 * InTime is required while OutTime may be null.
 */
using System;

namespace NordaTia.Api.Models.Coworkers
{
    public class CoworkerShiftApiModel
    {
        public string EmployeeName { get; set; }
        public DateTime InTime { get; set; }
        public DateTime? OutTime { get; set; }

        public string LocationName { get; set; }
        public string PositionName { get; set; }
        public long ScheduleShiftId { get; set; }
        public string StationName { get; set; }
    }
}

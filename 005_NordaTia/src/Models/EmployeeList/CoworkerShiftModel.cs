/*
 * One coworker's shift: who works it, where and from when. OutTime is nullable, so a shift may
 * have no end time.
 */
using System;

namespace NordaTia.Models.EmployeeList
{
    public class CoworkerShiftModel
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

/*
 * Fields shared by every shift model here: IDs, location, position and station names, optional
 * hours, a notes flag, start date, in time and a nullable out time.
 */
using System;

namespace NordaTia.Models.Shift
{
    public class ShiftModel
    {
        public long Id { get; set; }
        public long LocationId { get; set; }
        public string LocationName { get; set; }
        public string PositionName { get; set; }

        public string StationName { get; set; }
        public double? Hours { get; set; }
        public bool HasShiftNotes { get; set; }
        public DateTime ShiftStartDate { get; set; }
        public DateTime InTime { get; set; }
        public DateTime? OutTime { get; set; }
    }
}

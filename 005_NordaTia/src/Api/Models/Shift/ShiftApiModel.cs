/*
 * Base shift fields shared by the schedule, swap and available shift models; Id is virtual so
 * subclasses can rename it in JSON.
 */
using System;

namespace NordaTia.Api.Models.Shift
{
    public class ShiftApiModel
    {
        public virtual long Id { get; set; }
        public string LocationId { get; set; }
        public string LocationName { get; set; }
        public string PositionName { get; set; }
        public string StationName { get; set; }
        public double? Hours { get; set; }
        public bool HasShiftNotes { get; set; }
        public DateTime ShiftStartDate { get; set; }
        public DateTime InTime { get; set; }
        /// <summary>
        /// OutTime and Hours are nullable, while InTime and ShiftStartDate are always set.
        /// </summary>
        public DateTime? OutTime { get; set; }
    }
}

/*
 * A dated availability entry with start and end date-times, an all-day flag, its AvailabilityType,
 * and whether it lies in the past or can be cancelled.
 */
using NordaTia.Models.Enums;
using System;

namespace NordaTia.Models.MyTime
{
    public class AvailabilityModel
    {
        public bool IsAllDay { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public bool IsRequestInThePast { get; set; }

        public AvailabilityType AvailabilityType { get; set; }

        public bool IsCancelPossible { get; set; }
    }
}

/*
 * A date range given by a start and an end DateTime.
 */
using System;

namespace NordaTia.Models
{
    public class WeekModel
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}

/*
 * Week range given as start and end dates.
 */
using System;

namespace NordaTia.Api.Models
{
    public class WeekApiModel
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}

/*
 * Time-off screen data: the requests, the balances, and the location's current time, which may be
 * null.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyTime
{
    public class TimeOffDataApiModel
    {
        public IList<TimeOffApiModel> TimeOffList { get; set; }
        public IList<TimeOffBalanceApiModel> PtoBalanceList { get; set; }
        public DateTime? LocationDateTime { get; set; }
    }
}

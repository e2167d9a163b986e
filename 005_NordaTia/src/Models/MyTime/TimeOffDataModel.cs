/*
 * Time-off requests and PTO balances held together, with an optional location date-time.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Models.MyTime
{
    public class TimeOffDataModel
    {
        public IList<TimeOffModel> TimeOffList { get; set; }

        public IList<TimeOffBalanceModel> PtoBalanceList { get; set; }

        public DateTime? LocationDateTime { get; set; }
    }
}

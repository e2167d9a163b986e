/*
 * One worked shift that keeps its original recorded values beside adjusted values for in and out
 * times, hours, sales, tips, pay rate, position and shift type. It also records who made the
 * adjustment and why. Every money, hour and time field is nullable, so a missing value stays null
 * rather than becoming zero. Flags for adjustment and feedback display travel with the shift, and
 * Feedback holds one entry per metric.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace NordaTia.Api.Models.MyShiftsWorked
{
    public class WorkedShiftApiModel
    {
        /// <summary>
        /// Each Adjusted value pairs with an Original value further down, and either side may be
        /// null.
        /// </summary>
        public string AdjustedBy { get; set; }
        public double? AdjustedCashSales { get; set; }
        public double? AdjustedCashTips { get; set; }
        public double? AdjustedChargeSales { get; set; }
        public double? AdjustedChargeTips { get; set; }
        public double? AdjustedHours { get; set; }
        public DateTime? AdjustedInTime { get; set; }
        public double? AdjustedMinutes { get; set; }
        public DateTime? AdjustedOutTime { get; set; }
        public double? AdjustedPayRate { get; set; }
        public string AdjustedPosition { get; set; }
        public string AdjustedShiftType { get; set; }
        public string AdjustmentReason { get; set; }
        /// <summary>
        /// May be null or empty; each entry carries its own ShiftId.
        /// </summary>
        public IList<FeedbackApiModel> Feedback { get; set; }
        public long Id { get; set; }
        public DateTime? LocationDateTime { get; set; }
        public string LocationName { get; set; }
        public double? OriginalCashSales { get; set; }
        public double? OriginalCashTips { get; set; }
        public double? OriginalChargeSales { get; set; }
        public double? OriginalChargeTips { get; set; }
        public double? OriginalHours { get; set; }
        public DateTime? OriginalInTime { get; set; }
        public DateTime? OriginalOutTime { get; set; }
        public double? OriginalPayRate { get; set; }
        public string OriginalPosition { get; set; }
        public string OriginalShiftType { get; set; }

        /// <summary>
        /// These three flags bind to camel-case JSON names such as shiftAdjusted and
        /// eligibleForFeedBack, with the capital B kept.
        /// </summary>
        [JsonProperty("shiftAdjusted")]
        public bool IsAdjusted { get; set; }

        [JsonProperty("eligibleForFeedBack")]
        public bool IsEligibleForFeedBack { get; set; }

        [JsonProperty("showFeedBackButton")]
        public bool IsFeedBackButtonVisible { get; set; }
    }
}

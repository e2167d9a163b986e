/*
 * One worked shift, holding paired Original and Adjusted values for hours, in and out times, pay
 * rate, position, shift type, and cash and charge sales and tips. It also records who adjusted it
 * and why, and carries its metric feedback.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Models.MyShiftsWorked
{
    public class WorkedShiftModel
    {
        public DateTime Date { get; set; }

        /// <summary>
        /// AdjustedBy and AdjustmentReason describe an adjustment, but IsAdjusted is a separately
        /// stored flag and is not computed from them.
        /// </summary>
        public string AdjustedBy { get; set; }

        public double? AdjustedCashSales { get; set; }

        public double? AdjustedCashTips { get; set; }

        public double? AdjustedChargeSales { get; set; }

        public double? AdjustedChargeTips { get; set; }

        /// <summary>
        /// AdjustedHours and AdjustedMinutes are separate nullable values; this type never combines
        /// them.
        /// </summary>
        public double? AdjustedHours { get; set; }

        public DateTime? AdjustedInTime { get; set; }

        public double? AdjustedMinutes { get; set; }

        public DateTime? AdjustedOutTime { get; set; }

        public double? AdjustedPayRate { get; set; }

        public string AdjustedPosition { get; set; }

        public string AdjustedShiftType { get; set; }

        public string AdjustmentReason { get; set; }

        /// <summary>
        /// Each FeedbackModel here also carries its own ShiftId.
        /// </summary>
        public IList<FeedbackModel> Feedback { get; set; }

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

        public bool IsAdjusted { get; set; }

        /// <summary>
        /// Eligibility for feedback and the button's visibility are two separately stored flags.
        /// </summary>
        public bool IsEligibleForFeedBack { get; set; }

        public bool IsFeedBackButtonVisible { get; set; }
    }
}

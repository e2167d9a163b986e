/*
 * One metric's feedback on a shift, linked by ShiftId. Metric id, order and value may each be
 * absent.
 */
namespace NordaTia.Models.MyShiftsWorked
{
    public class FeedbackModel
    {
        public string MetricCode { get; set; }

        public long? MetricId { get; set; }

        public long? MetricOrder { get; set; }

        public int? MetricValue { get; set; }

        public long ShiftId { get; set; }
    }
}

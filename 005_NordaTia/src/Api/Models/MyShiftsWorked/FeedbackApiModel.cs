/*
 * One feedback metric for a worked shift; ShiftId is required, and the metric fields are nullable,
 * so any of them may be missing.
 */
namespace NordaTia.Api.Models.MyShiftsWorked
{
    public class FeedbackApiModel
    {
        public string MetricCode { get; set; }
        public long? MetricId { get; set; }
        public long? MetricOrder { get; set; }
        public int? MetricValue { get; set; }
        public long ShiftId { get; set; }
    }
}

/*
 * Metric for data loading time; only its Name differs from the base.
 */
namespace Common.Infrastructure.PerformanceMonitoring
{
    public class DataLoadingMetric : PerformanceMetric
    {
        public override string Name => "Data Loading Time";
    }
}

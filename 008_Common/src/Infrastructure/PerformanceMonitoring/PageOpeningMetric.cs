/*
 * Metric for page opening time; only its Name differs from the base.
 */
namespace Common.Infrastructure.PerformanceMonitoring
{
    public class PageOpeningMetric : PerformanceMetric
    {
        public override string Name => "Page Opening Time";
    }
}

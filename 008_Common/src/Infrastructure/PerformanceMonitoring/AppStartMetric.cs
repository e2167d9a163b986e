/*
 * Metric for app start time; only its Name differs from the base.
 */
namespace Common.Infrastructure.PerformanceMonitoring
{
    public class AppStartMetric : PerformanceMetric
    {
        public override string Name => "App Start Time";
    }
}

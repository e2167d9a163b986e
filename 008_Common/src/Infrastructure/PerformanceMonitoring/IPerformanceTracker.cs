/*
 * Records a long value against a metric type that is or derives from PerformanceMetric.
 */
namespace Common.Infrastructure.PerformanceMonitoring
{
	public interface IPerformanceTracker
	{
		void Track<TPerformanceMetric>(long value) where TPerformanceMetric : PerformanceMetric;
	}
}

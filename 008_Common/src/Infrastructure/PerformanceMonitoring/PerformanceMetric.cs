/*
 * Base for named timing metrics: Value can be written publicly but is read outward only as a
 * power-of-two approximation.
 */
using System;

namespace Common.Infrastructure.PerformanceMonitoring
{
    public abstract class PerformanceMetric
    {
        public abstract string Name { get; }

        public long ApproximateValue => GetValueApproximation(Value);

        public long Value { protected get; set; }

        protected virtual long GetValueApproximation(long value)
        {
            if (value < 8)
            {
                return 0;
            }

            // Rounds on a log scale to the nearest power of two: 100 gives log2 of about 6.64,
            // which rounds to 7, so 128 is returned.
            var result = Math.Pow(2, Math.Round(Math.Log(value, 2)));

            return (long)result;
        }
    }
}

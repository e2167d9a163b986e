/*
 * Division that yields null instead of a result when the divisor is near zero.
 */
using System;

namespace Core.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// A divisor whose absolute value is below precision gives null; 1.0 / 0.0005 with the
        /// default 1E-3 returns null.
        /// </summary>
        public static decimal? DivideSafe(this double nominator, double denominator, double precision = 1E-3) =>
            Math.Abs(denominator) < precision ? (decimal?) null : (decimal?) (nominator/denominator);

        public static decimal? DivideSafe(this long nominator, long denominator) =>
            DivideSafe((double)nominator, (double)denominator);
    }
}

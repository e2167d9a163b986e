using System;

namespace Core.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Passes the value to block and returns its result, so a value can be transformed inside
        /// a call chain (including a ?. chain).
        /// </summary>
        public static TResult Let<T, TResult>(this T value, Func<T, TResult> block) => block(value);
    }
}

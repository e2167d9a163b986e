/*
 * Plain data holder that pairs a performance event name with string properties.
 */
using System.Collections.Generic;

namespace Common.Analytics
{
    public class PerformanceEvent
    {
        public string Name { get; set; }

        public IDictionary<string, string> Properties { get; set; }
    }
}

/*
 * AutoMapper converter that parses text into a TimeSpan; unparsable or null text yields
 * TimeSpan.Zero.
 */
using System;
using AutoMapper;

namespace Common.Infrastructure.Converters
{
    public class StringToTimeSpanConverter : ITypeConverter<string, TimeSpan>
    {
        public TimeSpan Convert(string source, TimeSpan destination, ResolutionContext context)
        {
            TimeSpan.TryParse(source, out destination);
            return destination;
        }
    }
}

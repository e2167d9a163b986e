/*
 * AutoMapper converter that parses text with en-US rules; null or unparsable text yields
 * DateTime.MinValue, because TryParse sets its out value on failure.
 */
using System;
using System.Globalization;
using AutoMapper;

namespace Common.Infrastructure.Converters
{
    public class StringToDateTimeConverter : ITypeConverter<string, DateTime>
    {
        public DateTime Convert(string source, DateTime destination, ResolutionContext context)
        {
            DateTime.TryParse(source, new CultureInfo("en-US"), DateTimeStyles.None, out destination);
            return destination;
        }
    }
}

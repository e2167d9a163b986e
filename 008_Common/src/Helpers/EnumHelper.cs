/*
 * Parses a string into enum T ignoring case, returning defaultValue when parsing fails, including
 * for null or empty input.
 */
using System;

namespace Common.Helpers
{
    public static class EnumHelper
    {
        public static T ConvertToEnum<T>(string value, T defaultValue)
            where T : struct
        {
            if (Enum.TryParse(value, true, out T result))
            {
                return result;
            }

            return defaultValue;
        }
    }
}

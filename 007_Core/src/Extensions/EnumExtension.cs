/*
 * Turns an enum value into its lowercase name; combined flags give a comma-separated list.
 */
using System;

namespace Core.Extensions
{
    public static class EnumExtension
    {
        public static string ToServerString(this Enum e) => e.ToString("G").ToLower();
    }
}

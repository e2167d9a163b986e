/*
 * String checks for capitalizing, case-aware search, email format, emoji, allowed keyboard
 * characters and null-tolerant equality.
 */
using System;
using System.Text.RegularExpressions;

namespace Core.Extensions
{
    public static class StringExtensions
    {
        public static string ToUpperCaseFirst(this string s)
        {
            return string.IsNullOrEmpty(s) ? string.Empty : char.ToUpper(s[0]) + s.Substring(1);
        }

        public static bool Contains(this string s, string substr, StringComparison comparisonType)
        {
            // A null or empty substring counts as contained, before s is read.
            return string.IsNullOrEmpty(substr) || s.IndexOf(substr, comparisonType) >= 0;
        }

        private static readonly Regex _emailRegex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
        public static bool IsEmail(this string s) => !string.IsNullOrEmpty(s) && _emailRegex.Match(s).Success;

        private static readonly Regex _emojiRegex = new Regex(@"\uD83C[\uDF00-\uDFFF]|\uD83D[\uDC00-\uDEFF]|[\u2600-\u26FF]");
        public static bool HasEmoji(this string s) => !string.IsNullOrEmpty(s) && _emojiRegex.Matches(s).Count > 0;

        // We allow letters from English and symbols which can be entered using English keyboard
        private static readonly Regex _allowedSymbolsRegex = new Regex(@"[\s,./|\\?!:;'""@#$%&\-+=_()\[\]\{\}\*\^<>A-Za-z0-9]");
        /// <summary>
        /// Each character is matched on its own, so the string passes only if every character is in
        /// the allowed class; null or empty passes.
        /// </summary>
        public static bool HasOnlyAllowedSymbols(this string s) => string.IsNullOrEmpty(s) || _allowedSymbolsRegex.Matches(s).Count == s.Length;

        /// <summary>
        /// Null and empty count as equal; otherwise the comparison is ordinal and case-sensitive.
        /// </summary>
        public static bool IsEqual(this string s1, string s2) => !string.IsNullOrEmpty(s1) ? string.Equals(s1, s2) : string.IsNullOrEmpty(s2);
    }
}

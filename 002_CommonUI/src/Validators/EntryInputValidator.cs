/*
 * Abstract base for entry-input validators, with static helpers that swap a point or comma decimal
 * mark for the given separator when the value uses the other mark.
 */
using System;

namespace Common.UI.Validators
{
	public abstract class EntryInputValidator
	{
		public abstract bool Validate(string inputString);

		public static bool NeedReplaceDecimalSeparator(string value, string separator)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			return (value.Contains(".") && separator != ".") ||
				(value.Contains(",") && separator != ",");
		}

		public static string ReplaceSeparator(string value, string separator)
		{
			if (NeedReplaceDecimalSeparator(value, separator))
			{
				// Replaces every occurrence of the first mark found, so "1.5" with separator ","
				// becomes "1,5".
				if (value.Contains("."))
				{
					return value.Replace(".", separator);
				}
				if (value.Contains(","))
				{
					return value.Replace(",", separator);
				}
			}
			return value;
		}
	}
}

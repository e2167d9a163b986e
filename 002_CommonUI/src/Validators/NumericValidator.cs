using System;
using System.Text.RegularExpressions;

namespace Common.UI.Validators
{
	public class NumericValidator : EntryInputValidator
	{
		public uint IntegerPart { get; }

		public uint FractionPart { get; }

		/// <summary>
		/// A fraction part of zero means input with any separator is rejected.
		/// </summary>
		public bool AllowFractionalNumber => FractionPart != 0;

		public bool IsSigned { get; }

		public NumericValidator(uint integerPart = 3,
								uint fractionPart = 2,
								bool isSigned = false)
		{
			IntegerPart = integerPart;
			FractionPart = fractionPart;
			IsSigned = isSigned;
		}

		/// <summary>
		/// Check if value is valid
		/// </summary>
		/// <returns><c>true</c>, if entry was validated, <c>false</c> otherwise.</returns>
		/// <param name="inputString">Value</param>
		public override bool Validate(string inputString)
		{
			if (string.IsNullOrEmpty(inputString))
			{
				// Empty input is accepted so the field can be cleared while typing.
				return true;
			}

			// Dot and comma both count as separators; "1.2,3" gives three parts and fails.
			var parts = inputString.Split('.', ',');

			//incorrect value conditions, e.g.:
			//two fractional separators
			//fractional part exists when it is not allowed
			if (((parts.Length == 2) && !AllowFractionalNumber) ||
				parts.Length > 2)
			{
				return false;
			}

			// With defaults the integer part allows zero to three digits, so "" and "-" (when
			// signed) pass, and "12.34" is valid while "1234" is not.
			var integerPartPattern = "^" + (IsSigned ? "\\-?" : string.Empty) + "\\d{0," + IntegerPart + "}$";
			var fractionalPartPattern = "^\\d{0," + FractionPart + "}$";

			var integerPartIsValid = Regex.Match(parts[0], integerPartPattern).Success;
			var fractionalPartIsValid = (parts.Length != 2) || Regex.Match(parts[1], fractionalPartPattern).Success;

			return integerPartIsValid && fractionalPartIsValid;
		}
	}
}

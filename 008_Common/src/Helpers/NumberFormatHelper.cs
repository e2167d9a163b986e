/*
 * Builds a NumberFormatInfo from a named culture, en-US by default, with fixed currency patterns
 * and optional overrides for the currency symbol and separators.
 */
using System.Globalization;

namespace Common.Helpers
{
    public static class NumberFormatHelper
    {
        public static NumberFormatInfo GetNumberFormatInfo(string currencySymbol = null, string decimalSeparator = null, string groupSeparator = null, string cultureInfoName = "en-US")
        {
            // A newly constructed CultureInfo has a writable format object, so the changes below
            // leave shared culture data alone.
            var numberFormatInfo = new CultureInfo(cultureInfoName).NumberFormat;
            // Pattern 12 places the symbol, a space, then the minus sign, and positive pattern 2
            // places the symbol and a space: "$ -1.50" and "$ 1.50".
            numberFormatInfo.CurrencyNegativePattern = 12;
            numberFormatInfo.CurrencyPositivePattern = 2;

            if (string.IsNullOrEmpty(currencySymbol) == false)
            {
                numberFormatInfo.CurrencySymbol = currencySymbol;
            }

            if (string.IsNullOrEmpty(decimalSeparator) == false)
            {
                // One separator is applied to currency, number and percent formats so all three
                // agree; null or empty keeps the culture's own.
                numberFormatInfo.CurrencyDecimalSeparator = numberFormatInfo.NumberDecimalSeparator = numberFormatInfo.PercentDecimalSeparator = decimalSeparator;
            }

            if (string.IsNullOrEmpty(groupSeparator) == false)
            {
                numberFormatInfo.CurrencyGroupSeparator = numberFormatInfo.NumberGroupSeparator = numberFormatInfo.PercentGroupSeparator = groupSeparator;
            }

            return numberFormatInfo;
        }
    }
}

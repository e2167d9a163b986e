/*
 * Extension helpers that convert temperatures between Celsius and Fahrenheit, rounded to two
 * decimals, and that map unit types to and from their one-letter labels. The nullable overloads
 * pass null straight through.
 */
using System;
using Core.Enums;

namespace Common.Infrastructure.Converters
{
    public static class TemperatureConverter
    {
        #region Fields

        private const string DegreeSign = "°";

        #endregion

        #region Public methods

        public static double CelsiusToFahrenheit(this double celsius)
        {
            // 1.8f is widened from float, so the factor carries float precision and the two-place
            // rounding absorbs the error; for example, 100 gives 212.
            var result = 1.8f * celsius + 32;
            return Math.Round(result, 2);
        }

        public static double? CelsiusToFahrenheit(this double? celsius)
        {
            return celsius?.CelsiusToFahrenheit();
        }

        public static double FahrenheitToCelsius(this double fahrenheit)
        {
            // 5.0f/9.0f is computed in float before widening; for example, 212 gives 100 after
            // rounding.
            var result = (5.0f/9.0f) * (fahrenheit - 32);
            return Math.Round(result, 2);
        }

        public static double? FahrenheitToCelsius(this double? fahrenheit)
        {
            return fahrenheit?.FahrenheitToCelsius();
        }

        public static string ToShortString(this TemperatureUnitType unitType, bool withDegreeSign = false)
        {
            string result;
            switch (unitType)
            {
                case TemperatureUnitType.Fahrenheit:
                    result = "F";
                    break;
                case TemperatureUnitType.Celsius:
                    result = "C";
                    break;
                // Unknown units produce an empty string, with no degree sign even when one is
                // requested.
                default: return string.Empty;
            }

            // For example, Celsius with the sign gives "°C".
            return withDegreeSign ? DegreeSign + result : result;
        }

        public static TemperatureUnitType ParseUnitType(string shortString)
        {
            switch (shortString)
            {
                case "F": return TemperatureUnitType.Fahrenheit;
                case "C": return TemperatureUnitType.Celsius;
                // Matching is case-sensitive, so "f" returns Unknown.
                default: return TemperatureUnitType.Unknown;
            }
        }

        #endregion
    }
}

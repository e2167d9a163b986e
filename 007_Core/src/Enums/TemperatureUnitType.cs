/*
 * Temperature units, with Unknown as the zero default.
 */
namespace Core.Enums
{
    public enum TemperatureUnitType
    {
        Unknown = 0,
        Fahrenheit = 1,
        Celsius = 2
    }
}

namespace Common.Infrastructure.Extensions
{
    /// <summary>
    /// The extension-call forms of <see cref="DeviceExtensions"/> (<c>15.OnDevice(20)</c>,
    /// <c>10.DeviceValue()</c>); DeviceExtensions keeps the plain static forms that
    /// <c>using static</c> callers use.
    /// </summary>
    public static class DeviceValueExtensions
    {
        public static T OnDevice<T>(this T phone, T tablet) => DeviceExtensions.OnDevice(phone, tablet);

        public static T OnDevice<T>(this T value) => DeviceExtensions.OnDevice(value);

        public static int DeviceValue(this int phoneValue) => DeviceExtensions.DeviceValue(phoneValue);

        public static double DeviceValue(this double phoneValue) => DeviceExtensions.DeviceValue(phoneValue);

        public static float DeviceValue(this float phoneValue) => (float)DeviceExtensions.DeviceValue(phoneValue);

        public static T OnPlatform<T>(this T iOS, T Android, T WinPhone = default) => DeviceExtensions.OnPlatform(iOS, Android, WinPhone);
    }
}

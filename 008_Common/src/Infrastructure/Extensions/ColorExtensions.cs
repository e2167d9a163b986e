/*
 * Converts a Xamarin.Forms Color, whose channels are doubles from 0 to 1, into ARGB order as an
 * eight-digit hex string or a packed 32-bit value.
 */
using Xamarin.Forms;

namespace Common.Infrastructure.Extensions
{
	public static class ColorExtensions
	{
		public static string ToHex(this Color color)
		{
			// Each channel is scaled to 0–255 and truncated; opaque red gives "FFFF0000".
			return $"{(int) (color.A * 255):X2}{(int) (color.R * 255):X2}{(int) (color.G * 255):X2}{(int) (color.B * 255):X2}";
		}

		public static uint ToUint(this Color color)
		{
			return (uint) (((int) (color.A * 255) << 24) + ((int) (color.R * 255) << 16) + ((int) (color.G * 255) << 8) +
			               (int) (color.B * 255));
		}
	}
}

/*
 * Turns an app font type and size into a Xamarin.Forms Font and applies its family, size and
 * attributes to font-bearing elements. SetFont resolves the font through GetFont, which halves the
 * size and picks a family name per platform through GetFontName. It then sets the three properties
 * by name on the element. GetFontAttributes adds italic or bold only for the Italic and Bold
 * types.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.UI.Extensions
{
	public static class FontExtensions
	{
		public static void SetFont(this IFontElement element, AppResources.DefaultStyle style)
		{
			var font = GetFont(style.Font, style.FontSize);
			element.SetProperty(nameof(element.FontFamily), font.FontFamily);
			element.SetProperty(nameof(element.FontSize), font.FontSize);
			element.SetProperty(nameof(element.FontAttributes), GetFontAttributes(style.Font));
		}

		public static Font GetFont(this AppResources.FontType type, float size)
		{
			// The style size is halved, so a FontSize of 28 yields a 14-point font.
			size /= 2f;
			var fontName = GetFontName(type);
			// Types with no mapped name get null from GetFontName, so they fall back to the system
			// font at the halved size.
			return string.IsNullOrEmpty(fontName) ? Font.SystemFontOfSize(size) : Font.OfSize(fontName, size);
		}

		static string GetFontName(this AppResources.FontType type)
		{
			// Each case passes two family names to DeviceExtensions.OnPlatform, which chooses
			// between them by platform.
			switch (type)
			{
				case AppResources.FontType.Light:
					return DeviceExtensions.OnPlatform("HelveticaNeue-Light", "sans-serif-light");
				case AppResources.FontType.Regular:
					return DeviceExtensions.OnPlatform("HelveticaNeue", "sans-serif");
				case AppResources.FontType.Italic:
					return DeviceExtensions.OnPlatform("HelveticaNeue-Italic", "sans-serif");
				case AppResources.FontType.Bold:
					return DeviceExtensions.OnPlatform("HelveticaNeue-Bold", "sans-serif");
				case AppResources.FontType.CondensedBold:
					return DeviceExtensions.OnPlatform("AvenirNextCondensed-DemiBold", "sans-serif");
				default:
					return null;
			}
		}

		static FontAttributes GetFontAttributes(this AppResources.FontType fontType)
		{
			switch (fontType)
			{
				case AppResources.FontType.Italic:
					return FontAttributes.Italic;
				case AppResources.FontType.Bold:
					return FontAttributes.Bold;
				default:
					return FontAttributes.None;
			}
		}
	}
}

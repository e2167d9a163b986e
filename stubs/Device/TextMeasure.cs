// Stands in for Android's text measuring (Paint.MeasureText with the view's typeface and size):
// SkiaSharp with the machine's font for the family, about half the font size per character where
// no font can be had.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace NordaTia.StandIns
{
	internal static class TextMeasure
	{
		/// <summary>Width in dp of one line of text; font size in sp, at a font scale of 1.</summary>
		public static double Width(string text, double fontSize, FontAttributes attributes = FontAttributes.None, string fontFamily = null)
		{
			if (string.IsNullOrEmpty(text))
				return 0;
			if (fontSize <= 0)
				fontSize = 14;
			var style = new SKFontStyle(
				attributes.HasFlag(FontAttributes.Bold) ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal,
				SKFontStyleWidth.Normal,
				attributes.HasFlag(FontAttributes.Italic) ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
			using (var typeface = SKTypeface.FromFamilyName(fontFamily, style) ?? SKTypeface.Default)
			using (var paint = new SKPaint { Typeface = typeface, TextSize = (float)fontSize, IsAntialias = true })
			{
				var width = paint.MeasureText(text);
				return width > 0 ? Math.Ceiling(width) : Math.Ceiling(text.Length * fontSize * 0.5);
			}
		}
	}
}

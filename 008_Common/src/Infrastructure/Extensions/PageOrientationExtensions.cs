/*
 * Decides whether a PageOrientation value, which may combine flags, counts as portrait.
 */
using Common.Enums;

namespace Common.Infrastructure.Extensions
{
	public static class PageOrientationExtensions
	{
		/// <summary>
		/// Only the two landscape values and their combination return false; any other value,
		/// including portrait mixed with landscape, counts as portrait.
		/// </summary>
		public static bool IsPortrait(this PageOrientation orientation)
		{
			switch (orientation)
			{
				case PageOrientation.Portrait:
				case PageOrientation.PortraitUpsideDown:
				case PageOrientation.Portrait | PageOrientation.PortraitUpsideDown:
					return true;
				case PageOrientation.LandscapeLeft:
				case PageOrientation.LandscapeRight:
				case PageOrientation.LandscapeLeft | PageOrientation.LandscapeRight:
					return false;
				default:
					return true;
			}
		}
	}
}

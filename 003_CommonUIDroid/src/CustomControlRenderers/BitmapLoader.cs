/*
 * Resolves a drawable resource by its name, decodes it into a bitmap and stores it in the shared
 * BitmapCache, so later requests for the same name return the cached bitmap.
 */
using Android.Content;
using Android.Graphics;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class BitmapLoader
	{
		private static BitmapLoader _imageLoader;
		private readonly BitmapCache _cache;

		public static BitmapLoader Instanse => _imageLoader ?? (_imageLoader = new BitmapLoader());

		private BitmapLoader()
		{
			_cache = BitmapCache.Instance;
		}

		public Bitmap GetBitmapFromResoursesByImageName(string imageResourseId, Context context)
		{
			if (string.IsNullOrEmpty(imageResourseId))
			{
				return null;
			}
			if (_cache.BitmapIsCached(imageResourseId))
			{
				return _cache.GetBitmap(imageResourseId);
			}

			// The name is looked up among the app package's drawables, and the result is cached
			// under the name exactly as passed in.
			int resourceId = context.Resources.GetIdentifier(
				imageResourseId, "drawable", context.PackageName);
			var bitmap = BitmapFactory.DecodeResource(context.Resources, resourceId);
			_cache.CacheBitmap(imageResourseId, bitmap);
			// Trims after each new decode, evicting the oldest bitmap once ten or more are held.
			_cache.PopCache(10);
			return bitmap;
		}
	}
}

/*
 * Keeps decoded Android bitmaps in a process-wide singleton keyed by string. A parallel list
 * records the order keys were added so the oldest entry can be evicted. Callers add entries with
 * CacheBitmap and then call PopCache with a limit. Each PopCache call disposes and removes at most
 * one bitmap, the oldest still listed. Flush disposes every stored bitmap and empties both
 * collections.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Common.UI.CustomControls;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class BitmapCache : IImageCache
	{
		private static BitmapCache _instance;
		/// <summary>
		/// Holds the bitmaps; _cachedIds must hold the same keys in insertion order, because
		/// eviction trusts its first element.
		/// </summary>
		readonly IDictionary<string, Bitmap> _cachedBitmapsByStringId;
		readonly IList<string> _cachedIds;

		public static BitmapCache Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new BitmapCache();
				}
				return _instance;
			}
		}

		private BitmapCache()
		{
			_cachedBitmapsByStringId = new ConcurrentDictionary<string, Bitmap>();
			_cachedIds = new List<string>();
		}

		public void PopCache(int maxCount)
		{
			// A limit of 0 turns eviction off.
			if (maxCount == 0 || !_cachedIds.Any())
			{
				return;
			}

			// With maxCount 10 and ten entries, the first-added key is disposed and removed,
			// leaving nine. A cache holding twelve only drops to eleven per call.
			if (_cachedBitmapsByStringId.Count >= maxCount && _cachedBitmapsByStringId.ContainsKey(_cachedIds[0]))
			{
				_cachedBitmapsByStringId[_cachedIds[0]]?.Dispose();
				_cachedBitmapsByStringId.Remove(_cachedIds[0]);
				_cachedIds.RemoveAt(0);
			}
		}

		public Bitmap GetBitmap(string key)
		{
			if (!_cachedBitmapsByStringId.ContainsKey(key))
			{
				return null;
			}
			return _cachedBitmapsByStringId[key];
		}

		public void CacheBitmap(string key, Bitmap bitmap)
		{
			// Duplicate keys are ignored, so the first bitmap stored under a key stays until it is
			// evicted or flushed.
			if (!_cachedBitmapsByStringId.ContainsKey(key) && !_cachedIds.Contains(key))
			{
				_cachedBitmapsByStringId.Add(key, bitmap);
				_cachedIds.Add(key);
			}
		}

		public bool BitmapIsCached(string key)
		{
			return _cachedBitmapsByStringId.ContainsKey(key);
		}

		public void Flush()
		{
			foreach (var item in _cachedBitmapsByStringId.Values)
			{
				item?.Dispose();
			}

			_cachedIds.Clear();
			_cachedBitmapsByStringId.Clear();
		}
	}
}

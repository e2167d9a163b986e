/*
 * Caches ImageSource objects per resource id in one static dictionary shared by the whole app. A
 * miss loads through ImageSourceHelper and stores the result. When the count has already reached
 * the cap, a chunk of entries is evicted first; shrinking the cap evicts down to it at once.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Xamarin.Forms;

namespace Common.UI.CustomControls.Caching
{
    public static class ImageSourceCache
    {
        #region Fields

        /// <summary>
        /// Keyed by resource id alone, so the same id requested with another folderName returns the
        /// first cached image.
        /// </summary>
        private static readonly IDictionary<string, ImageSource> CachedItems = new Dictionary<string, ImageSource>();
        private static int MaxCacheSize = 10;

        #endregion

        #region Properties

        public static int CacheSize
        {
            get => MaxCacheSize;
            set
            {
                MaxCacheSize = value;
                if (MaxCacheSize < CachedItems.Count)
                {
                    // e.g. 10 cached entries and CacheSize set to 3 removes 7.
                    FlushChunkFromBeginning(CachedItems.Count - MaxCacheSize);
                }
            }
        }

        #endregion

        #region Public methods

        private const int DefaultChunkSize = 5;

        public static ImageSource GetImageSource(string resourceId, string folderName = "")
        {
            if (CachedItems.ContainsKey(resourceId))
            {
                return CachedItems[resourceId];
            }

            // A miss at 10 of 10 removes 5, leaving 6 after the add.
            if (MaxCacheSize <= CachedItems.Count)
            {
                FlushChunkFromBeginning(DefaultChunkSize);
            }

            return CachedItems[resourceId] = ImageSourceHelper.GetImageSource(resourceId, folderName);
        }

        public static void Flush()
        {
            CachedItems.Clear();
        }

        #endregion

        #region Private methods

        private static void FlushChunkFromBeginning(int chunkSize)
        {
            // Takes whichever keys the dictionary enumerates first. ToList copies them because
            // removing entries while enumerating Keys would throw.
            var keysToRemove = CachedItems.Keys.Take(chunkSize).ToList();
            foreach (var keyToRemove in keysToRemove)
            {
                CachedItems.Remove(keyToRemove);
            }
        }

        #endregion
    }
}

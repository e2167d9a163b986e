/*
 * Memoizes image sources by name in a process-wide dictionary and loads each miss through
 * ImageSourceHelper.
 */
using System.Collections.Generic;
using Common.Helpers;
using Xamarin.Forms;

namespace Common.Infrastructure.Cache
{
    public static class ImageCache
    {
        static ImageCache()
        {
            _dictionary = new Dictionary<string, ImageSource> {{ string.Empty, string.Empty }};
        }

        private const int _cashSize = 50;
        private static readonly IDictionary<string, ImageSource> _dictionary;

        public static ImageSource GetImageSource(string imageName, string pageName = "", bool addToCache = true)
        {
            if (_dictionary.ContainsKey(imageName))
            {
                return _dictionary[imageName];
            }

            var imageSource = ImageSourceHelper.GetImageSource(imageName, pageName);
            if (addToCache)
            {
                // Once the limit of 50 entries is reached, the whole cache is emptied rather than
                // just the oldest entry, and the entry seeded in the constructor counts toward the
                // 50.
                if (_dictionary.Count == _cashSize)
                {
                    _dictionary.Clear();
                }
                _dictionary.Add(imageName, imageSource);
            }
            return imageSource;
        }
    }
}

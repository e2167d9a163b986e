/*
 * Sequence helpers for chunking, picking a minimum with a comparer, and cloning items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class IEnumerableExtension
    {
        public static IEnumerable<IEnumerable<T>> Chunk<T>(this IEnumerable<T> source, int chunksize)
        {
            // Chunks are lazy Take/Skip views, so each step enumerates the source again; 5 items
            // with size 2 give chunks of 2, 2 and 1.
            while (source.Any())
            {
                yield return source.Take(chunksize);
                source = source.Skip(chunksize);
            }
        }

        public static T MinElement<T>(this IEnumerable<T> source, IComparer<T> comparer)
        {
            var itemsAsList = source.ToList();
            // An empty source returns default(T); on ties the earliest item wins, because only a
            // strictly smaller result replaces it.
            var minItem = itemsAsList.FirstOrDefault();
            foreach (var item in itemsAsList)
                if (comparer.Compare(item, minItem) < 0)
                    minItem = item;
            return minItem;
        }

        public static IEnumerable<T> Clone<T>(this IEnumerable<T> source) where T : ICloneable => source.Select(item => item.Clone()).Cast<T>();
    }
}

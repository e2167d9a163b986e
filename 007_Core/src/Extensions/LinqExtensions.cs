using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            // A null action makes this a plain enumeration with no effect.
            foreach (var item in collection) action?.Invoke(item);
        }

        public static void ForEach<T>(this IEnumerable<T> collection, Action<T, int> action)
        {
            var index = 0;
            // The index counts from 0 in enumeration order.
            foreach (var item in collection) action?.Invoke(item, index++);
        }

        /// <summary>
        /// A null items sequence adds nothing instead of throwing.
        /// </summary>
        public static void AddRange<T>(this IList<T> collection, IEnumerable<T> items) => items?.ForEach(collection.Add);

        /// <summary>
        /// Add an item to a collection if it is not already in the collection
        /// </summary>
        /// <typeparam name="T">Type of the items in the collection</typeparam>
        /// <param name="collection">Collection which must contain the item</param>
        /// <param name="item">Item which must be contained by the collection</param>
        public static void AddIfMissing<T>(this IList<T> collection, T item)
        {
            // Uses the collection's equality for T, so duplicates by reference or value depend on
            // T's Equals.
            if (!collection.Contains(item))
                collection.Add(item);
        }

        /// <summary>
        /// Returns the index of the first occurrence of an element in the ordered <paramref name="collection"/>.
        /// If the collection doesn't contain the element <paramref name="defaultIndex"/> is returned.
        /// </summary>
        /// <typeparam name="T">Type of items contained in the collection</typeparam>
        /// <param name="collection">Collection where the element is searched</param>
        /// <param name="item">Element which will be serached through the collection</param>
        /// <param name="defaultIndex">Index returned in case the element wasn't found in the collection</param>
        /// <returns>The index of the first occurrence of the item or <paramref name="defaultIndex"/> if it wasn't found</returns>
        public static int FindIndex<T>(this IList<T> collection, T item, int defaultIndex = -1)
        {
            var itemIndex = collection.IndexOf(item);
            // IndexOf returns -1 when absent, which is mapped to defaultIndex.
            return (itemIndex != -1) ? itemIndex : defaultIndex;
        }

        /// <summary>
        /// Returns the index of the first element satisfying the <paramref name="predicate"/> in the ordered
        /// <paramref name="collection"/>. If the <paramref name="collection"/> doesn't contain any matching
        /// element, <paramref name="defaultIndex"/> is returned.
        /// </summary>
        /// <typeparam name="T">Type of items contained in the collection</typeparam>
        /// <param name="collection">Collection which is seared for a matching element</param>
        /// <param name="predicate">Matching criteria</param>
        /// <param name="defaultIndex">Index returned in case the collection doesn't contain a matching element</param>
        /// <returns>The index of the matching element or <paramref name="defaultIndex"/> in case there's no such element</returns>
        public static int FindIndex<T>(this IList<T> collection, Func<T, bool> predicate, int defaultIndex = -1)
        {
            for (var index = 0; index < collection.Count; index++)
                if (predicate(collection[index]))
                    return index;
            return defaultIndex;
        }
    }
}

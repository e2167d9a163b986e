/*
 * An observable collection with a key that can hide and restore its contents, for groups that
 * collapse and expand. Its items come either from a fixed sequence given at construction or from a
 * function called with the key. HideData parks fixed items in a private list and ShowData moves
 * them back. LoadData fetches from the function and ClearData simply discards the results. Each
 * change raises a single Reset notification instead of per-item events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Common.UI.CustomControls
{
    public class Grouping<TKey, T> : ObservableCollection<T>
    {
        public TKey Key { get; }
        protected Func<TKey, IEnumerable<T>> GetItemsFunc { get; set; }

        /// <summary>
        /// Holds the parked items while a fixed-list group is hidden; groups built from a function
        /// never use it.
        /// </summary>
        private readonly List<T> _items;

        public Grouping(TKey key, IEnumerable<T> items)
        {
            // Each constructor creates the parking list, so GetData never returns null.
            _items = new List<T>();
            Key = key;
            // Writes straight into the protected Items list, so no change events fire during
            // construction.
            AddItems(items, Items);
        }

        /// <summary>
        /// Nothing is loaded here; the group stays empty until LoadData calls the function.
        /// </summary>
        public Grouping(TKey key, Func<TKey, IEnumerable<T>> getItemsFunc)
        {
            _items = new List<T>();
            Key = key;
            GetItemsFunc = getItemsFunc;
        }

        public IList<T> GetData()
        {
            // Returns the visible items when there are any; otherwise it returns the parked ones,
            // which may also be empty.
            return Items.Any() ? Items : _items;
        }

        protected void HideData()
        {
            // Items are copied into the parking list before Items is cleared; reversing the order
            // would lose them.
            AddItems(Items, _items);
            Items.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected void ShowData()
        {
            AddItems(_items, Items);
            _items.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// With a function, results are appended, so calling LoadData twice without ClearData in
        /// between adds the items twice.
        /// </summary>
        protected void LoadData()
        {
            if (GetItemsFunc == null)
            {
                ShowData();
                return;
            }

            AddItems(GetItemsFunc.Invoke(Key), Items);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected void ClearData()
        {
            if (GetItemsFunc == null)
            {
                HideData();
                return;
            }

            Items.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void AddItems(IEnumerable<T> source, IEnumerable<T> target)
        {
            // Adds nothing when the target is not an IList<T>; both Items and the parking list
            // satisfy this.
            if (target is IList<T> collection)
            {
                foreach (var item in source)
                {
                    collection.Add(item);
                }
            }
        }
    }
}

/*
 * Extends ObservableCollection with bulk operations that change the protected Items list directly,
 * so no per-item events fire. Each range method then raises one Count/indexer property change
 * followed by one collection-changed event per call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Core.Collections
{
    public class ExtendedObservableCollection<TItem> : ObservableCollection<TItem>
    {
        public ExtendedObservableCollection()
        {
        }

        public ExtendedObservableCollection(IEnumerable<TItem> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<TItem> items)
        {
            var list = items.ToList();
            list.ForEach(item => Items.Add(item));
            OnCountAndIndexerChanged();
            // The start index is worked out after adding: with 3 items and 2 added, Count is 5 and
            // the index is 5 - 2 = 3.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, Items.Count - list.Count));
        }

        public void ResetRange(IEnumerable<TItem> collection)
        {
            if (collection == null)
            {
                throw new System.ArgumentNullException("collection");
            }

            Items.Clear();
            foreach (var item in collection)
            {
                Items.Add(item);
            }

            OnCountAndIndexerChanged();
            // Reset carries no item list, so listeners must reread the whole collection; an empty
            // input still raises it.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<TItem> items)
        {
            var list = items.ToList();
            if (list.Count == 0)
            {
                return;
            }
            // The index is taken before removal and is that of the first item only.
            var index = Items.IndexOf(list.First());
            // Remove deletes only the first equal occurrence of each item, and every item in the
            // list is reported in the event.
            list.ForEach(item => Items.Remove(item));
            OnCountAndIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list, index));
        }

        public void InsertRange(int index, IEnumerable<TItem> items)
        {
            var i = index;
            var list = items.ToList();
            foreach (var item in list)
            {
                // Inserting at an advancing index keeps the source order: inserting A,B at 1 into
                // X,Y gives X,A,B,Y.
                Items.Insert(i, item);
                i++;
            }

            OnCountAndIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, index));
        }

        /// <summary>
        /// Raises change notices for Count and the indexer so that bindings to either are
        /// refreshed.
        /// </summary>
        private void OnCountAndIndexerChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }
    }
}

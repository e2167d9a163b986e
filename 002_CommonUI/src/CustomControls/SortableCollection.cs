/*
 * An ObservableCollection of identified items that reorders itself with a caller-supplied function
 * taking the items, a column number and a descending flag. Sort replaces the whole content and
 * raises one Reset. MoveItemToNewIndex relocates one item with a Move notification. Without a sort
 * function, both methods do nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Core.Extensions;

namespace Common.UI.CustomControls
{
    public class SortableCollection<T> : ObservableCollection<T>
        where T : IIdentifiedItem
    {
        private readonly System.Func<IList<T>, int, bool, IList<T>> _sortAction;

        public SortableCollection(System.Func<IList<T>, int, bool, IList<T>> sortAction = null)
        {
            _sortAction = sortAction;
        }

        public SortableCollection(IEnumerable<T> collection, System.Func<IList<T>, int, bool, IList<T>> sortAction = null) : base(collection)
        {
            _sortAction = sortAction;
        }

        public void Sort(int columnNum, bool isSortDescending)
        {
            if (_sortAction != null && Items.Any())
            {
                // The result is read after Items is cleared, so the function must return a
                // separate list rather than Items itself.
                var sortedItems = _sortAction(Items, columnNum, isSortDescending);
                Items.Clear();
                Items.AddRange(sortedItems);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void MoveItemToNewIndex(int itemId, int columnNum, bool isSortDescending)
        {
            if (_sortAction != null)
            {
                // Single throws when no item, or more than one item, has this id.
                var itemToMove = Items.Single(i => i.Id == itemId);
                var oldIndex = Items.IndexOf(itemToMove);
                // The whole list is sorted only to find the item's target position; an item at
                // index 4 that sorts to index 1 becomes Move(4, 1).
                var newIndex = _sortAction(Items, columnNum, isSortDescending).IndexOf(itemToMove);

                Move(oldIndex, newIndex);
            }
        }
    }
}

/*
 * Ungrouped list view model: columns are fixed at construction, and Items starts as an empty
 * observable collection. Replacing Items raises a change notification so bindings pick up the new
 * collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common.ViewModels;

namespace Common.UI.CustomControls.HeaderedExtendedListView.Models
{
    public class HeaderedExtendedListViewModel<T> : BaseViewModel
    {
        private ObservableCollection<T> _items;

        public ObservableCollection<T> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }
		
        public IEnumerable<HeaderItemType> Columns { get; }
        public HeaderedExtendedListViewModel(IEnumerable<HeaderItemType> columns)
		{
            Columns = columns;
            Items = new ObservableCollection<T>();
		}
    }
}

/*
 * Holds the columns and an observable collection of collapsible groups for a grouped list, and
 * drives the collapse-all header button. CollapseAll toggles every group at once and writes the
 * outcome to the header recorded in HeaderItemViewModel.Last. CollapseExpandCommand copies the
 * current all-collapsed state there, which suits it as the command a group runs after each of its
 * own toggles. Both commands take their can-execute answer from IsCollapsableEnabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common.Infrastructure;
using Common.Models;
using Common.ViewModels;

namespace Common.UI.CustomControls.HeaderedExtendedListView.Models
{
    public class HeaderedAndGroupedExtendedListViewModel<TKey, T> : BaseViewModel
    {
        protected ObservableCollection<CollapsibleGrouping<TKey, T>> _items;
        private bool _isGroupingEnabled;
        private ICommand _collapseExpandCommand;
        private ICommand _collapseAllCommand;
        private ScrolledIndexPathModel _scrollIndexPath;

        public HeaderedAndGroupedExtendedListViewModel(IEnumerable<HeaderItemType> columns)
        {
            Columns = columns;
            Items = new ObservableCollection<CollapsibleGrouping<TKey, T>>();
        }

        public IEnumerable<HeaderItemType> Columns { get; private set; }

        public virtual ObservableCollection<CollapsibleGrouping<TKey, T>> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public ScrolledIndexPathModel ScrollIndexPath
        {
            get => _scrollIndexPath;
            set
            {
                _scrollIndexPath = value;
                OnPropertyChanged(nameof(ScrollIndexPath));
            }
        }

        public bool IsGroupingEnabled
        {
            get => _isGroupingEnabled;
            set
            {
                _isGroupingEnabled = value;
                OnPropertyChanged(nameof(IsGroupingEnabled));
            }
        }
        
        public ICommand CollapseExpandCommand => _collapseExpandCommand 
            ?? (_collapseExpandCommand = new ThreadSafeCommand(
                    () =>
                    {
                        var newIsCollapsedValue = IsCollapsedAll;
                        HeaderItemViewModel.Last.IsCollapsedAll = newIsCollapsedValue;
                    }, 
                    CanExecuteCollapseAllCommand, 
                    500, 
                    false));

        public ICommand CollapseAllCommand => _collapseAllCommand ??
                                               (_collapseAllCommand = new ThreadSafeCommand(CollapseAll, CanExecuteCollapseAllCommand, 500, false));

        /// <summary>
        /// All is true on an empty list, so with no groups this reads as collapsed.
        /// </summary>
        public bool IsCollapsedAll => _items != null && _items.All(x => x.IsCollapsed);

        public void CollapseAll()
        {
            // Turned off for the duration, so the commands report they cannot execute while groups
            // change.
            IsCollapsableEnabled = false;

            // For example, three groups with one expanded are not all collapsed, so every group
            // gets collapsed. Only when all of them are collapsed does the call expand them all.
            var isCollapsed = !IsCollapsedAll;

            foreach (var group in _items)
            {
                group.IsCollapsed = isCollapsed;
            }

            // Requires HeaderItemViewModel.Last to have been set, i.e. some header was given a
            // CollapseAllCommand.
            HeaderItemViewModel.Last.IsCollapsedAll = isCollapsed;
            IsCollapsableEnabled = true;
        }

        /// <summary>
        /// Defaults to false, so both commands report they cannot execute until it is set. Changes
        /// to it raise no notification.
        /// </summary>
        public bool IsCollapsableEnabled { get; set; }
        protected Func<bool> CanExecuteCollapseAllCommand => () => IsCollapsableEnabled;

        public virtual void ClearItems()
        {
            Items.Clear();
            OnPropertyChanged(nameof(Items));
        }
    }
}

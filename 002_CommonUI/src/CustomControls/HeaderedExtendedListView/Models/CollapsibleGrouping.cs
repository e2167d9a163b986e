/*
 * Models one list group whose items are dropped when it collapses and loaded again when it
 * expands. Optional commands save the items before they are dropped and notify the owner after
 * every change. A tap toggles the state through GroupTapCommand and then raises
 * GroupTappedHandler. The icon name and image are derived from IsCollapsed, so its setter raises
 * change notifications for them as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Common.Infrastructure;
using Common.UI.CustomControls.Caching;
using Xamarin.Forms;

namespace Common.UI.CustomControls.HeaderedExtendedListView.Models
{
    public class CollapsibleGrouping<TKey, T> : Grouping<TKey, T>
    {
        private const string CollapsedIconName = "icon_collapsed";
        private const string ExpandedIconName = "icon_expanded";

        private bool _isCollapsed;
        private ICommand _groupTapCommand;
        
        /// <summary>
        /// A call with only key and items binds here rather than to the next constructor, since C#
        /// prefers the overload that needs no default arguments; such groups start expanded.
        /// </summary>
        public CollapsibleGrouping(TKey key, IEnumerable<T> items) : base(key, items)
        {
        }

        public CollapsibleGrouping(TKey key, IEnumerable<T> items, ICommand collapseExpandCommand = null) : base(key, items)
        {
            // Set before the commands are assigned, so the construction-time collapse calls
            // ClearData but runs neither command.
            IsCollapsed = true;
            CollapseExpandCommand = collapseExpandCommand;
        }

        public CollapsibleGrouping(TKey key, Func<TKey, IEnumerable<T>> getItemsFunc, ThreadSafeCommand saveItemsCommand = null, ICommand collapseExpandCommand = null) : base(key, getItemsFunc)
        {
            IsCollapsed = true;
            SaveItemsCommand = saveItemsCommand;
            CollapseExpandCommand = collapseExpandCommand;
        }

        public event EventHandler GroupTappedHandler;
        
        public virtual bool IsCollapsed
        {
            get => _isCollapsed;
            set
            {
                if (_isCollapsed != value)
                {
                    _isCollapsed = value;

                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsCollapsed)));
                    OnPropertyChanged(new PropertyChangedEventArgs("CollapseImage"));
                    OnPropertyChanged(new PropertyChangedEventArgs("CollapseImageResourceId"));

                    if (_isCollapsed)
                    {
                        SaveItemsCommand?.Execute(null);
                        ClearData();
                    }
                    else
                    {
                        LoadData();
                    }

                    // Runs after the data change in both directions.
                    CollapseExpandCommand?.Execute(null);
                }
            }
        }

        /// <summary>
        /// Goes through the shared image cache, keyed by the icon name.
        /// </summary>
        public virtual ImageSource CollapseImage => ImageSourceCache.GetImageSource(CollapseImageResourceId);
        public virtual string CollapseImageResourceId => IsCollapsed ? CollapsedIconName : ExpandedIconName;
        public ICommand GroupTapCommand => _groupTapCommand 
            ?? (_groupTapCommand = 
                new ThreadSafeCommand(
                    () =>
                    {
                        IsCollapsed = !IsCollapsed;
                        GroupTappedHandler?.Invoke(this, null);
                    }, 
                    500, 
                    false));
        
        protected ICommand CollapseExpandCommand { get; set; }
        protected ThreadSafeCommand SaveItemsCommand { get; set; }
    }
}

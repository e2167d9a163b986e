/*
 * A Xamarin.Forms ListView that copies its Orientation onto every item view model whenever the
 * orientation or the items source changes. When infinite scroll is requested, it also runs a
 * load-more command as rows near the end of the list appear. The constructor sets row defaults
 * and, only in that case, subscribes OnItemAppearing. Dispose removes that handler, flushes the
 * shared image source cache, empties the source in place when it is an IList and then detaches it.
 * Bindable properties carry the orientation, the load-more command and the flag that allows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Common.Enums;
using Common.Helpers;
using Common.Models;
using Common.UI.CustomControls.Caching;
using Common.UI.ViewModels;
using Common.Resources;
using Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.UI.CustomControls
{
    public class ExtendedListView : ListView, IDisposable
    {
        public static readonly BindableProperty ScrolledIndexPathProperty = BindingHelper.Create<ExtendedListView, ScrolledIndexPathModel>(nameof(ScrolledIndexPath));
        public static readonly BindableProperty OrientationProperty = BindingHelper.Create<ExtendedListView, PageOrientation>(nameof(Orientation));
        public static readonly BindableProperty LoadMoreItemsCommandProperty = BindingHelper.Create<ExtendedListView, ICommand>(nameof(LoadMoreItemsCommand));
        public static readonly BindableProperty CanLoadMoreItemsProperty = BindingHelper.Create<ExtendedListView, bool>(nameof(CanLoadMoreItems));

        public ScrolledIndexPathModel ScrolledIndexPath 
        {
            get => (ScrolledIndexPathModel)GetValue(ScrolledIndexPathProperty);
            set => SetValue(ScrolledIndexPathProperty, value);
        }

        public PageOrientation Orientation 
        {
            get => (PageOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public ICommand LoadMoreItemsCommand
        {
            get => (ICommand)GetValue(LoadMoreItemsCommandProperty);
            set => SetValue(LoadMoreItemsCommandProperty, value);
        }

        public bool CanLoadMoreItems 
        {
            get => (bool)GetValue(CanLoadMoreItemsProperty);
            set => SetValue(CanLoadMoreItemsProperty, value);
        }

        public bool ScrollEnabled { get; set; }
        /// <summary>
        /// Position counted back from the end of the list: 1, the default, means the last item; 3
        /// means the third from last.
        /// </summary>
        public uint LoadMoreItemIndex { get; set; }    
        public ICommand AndroidTapCommand { get; set; }
        public bool IsScrollTopOnReload { get; set; }

        /// <summary>
        /// Row recycling is the default caching strategy; infinite scroll is off unless the caller
        /// asks for it.
        /// </summary>
        public ExtendedListView(ListViewCachingStrategy strategy = ListViewCachingStrategy.RecycleElement,
            bool useInfiniteScroll = false) : base(strategy)
        {
            HasUnevenRows = true;
            RowHeight = AppResources.Constants.CellHeight;
            BackgroundColor = Color.Transparent;
            SeparatorVisibility = SeparatorVisibility.None;
            ScrollEnabled = true;
            LoadMoreItemIndex = 1;

            // Without this subscription, scrolling never runs LoadMoreItemsCommand, whatever
            // CanLoadMoreItems says.
            if (useInfiniteScroll)
            {
                ItemAppearing += OnItemAppearing;
            }
        }

        #region methods

        public void Dispose()
        {
            ItemAppearing -= OnItemAppearing;

            // The image source cache is static, so this flush affects every user of that cache,
            // not only this list.
            FlushCaches();

            (ItemsSource as IList)?.Clear();
            // By this point an IList source has already been emptied in place, so a view model
            // still holding it sees it empty; sources of other kinds are only detached.
            ItemsSource = null;
        }      

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Reacting to ItemsSource as well as Orientation means a newly assigned source picks
            // up the current orientation right away.
            if (propertyName == OrientationProperty.PropertyName || propertyName == ItemsSourceProperty.PropertyName)
            {
                if (IsGroupingEnabled)
                {
                    // Grouped sources must be enumerables of BaseViewModel enumerables; null
                    // groups are skipped, and sources of any other shape are left untouched.
                    if (ItemsSource is IEnumerable<IEnumerable<BaseViewModel>> groupedItemsSource)
                    {
                        groupedItemsSource.ForEach(group => group?.ForEach(item => item.Orientation = Orientation));
                    }
                }
                else
                {
                    // Flat sources must be enumerables of BaseCellViewModel; anything else is
                    // ignored.
                    if (ItemsSource is IEnumerable<BaseCellViewModel> itemsSource)
                    {
                        itemsSource.ForEach(item => item.Orientation = Orientation);
                    }
                }
            }
        }

        protected void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // With 20 items and LoadMoreItemIndex 3, this fires when the item at index 17 appears.
            // A list whose count is not greater than LoadMoreItemIndex never triggers. The match
            // uses reference equality on the appearing item.
            if (CanLoadMoreItems && ItemsSource is IList itemsSource && LoadMoreItemIndex < itemsSource.Count &&
                e.Item == itemsSource[itemsSource.Count - (int)LoadMoreItemIndex] && LoadMoreItemsCommand != null &&
                LoadMoreItemsCommand.CanExecute(null))
            {
                // The command receives a null parameter, and CanExecute was checked with the same
                // null just above.
                LoadMoreItemsCommand.Execute(null);
            }
        }

        private static void FlushCaches()
        {
            ImageSourceCache.Flush();
        }

        #endregion
    }
}

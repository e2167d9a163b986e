/*
 * Binding context for a header cell. Setting IsDescSort swaps SortImage between the descending and
 * ascending icons. Setting IsCollapsedAll swaps CollapseAllImage between the collapsed-all and
 * expanded-all icons. Both images stay null until their setter first runs. Assigning
 * CollapseAllCommand also records this instance in the static Last, through which the grouped list
 * view model updates the collapse-all icon.
 */
using Common.UI.CustomControls.Caching;
using Common.ViewModels;
using Common.Infrastructure;
using Xamarin.Forms;

namespace Common.UI.CustomControls.HeaderedExtendedListView.Models
{
    public class HeaderItemViewModel : BaseViewModel
    {
        private ThreadSafeCommand _sortCommand;
        private ThreadSafeCommand _collapseAllCommand;
        private bool _isDescSort;
        private bool _isLastSorted;
        private bool _isCollapsedAll;
        /// <summary>
        /// Shared by every header in the app; the most recent instance given a CollapseAllCommand
        /// wins.
        /// </summary>
        public static HeaderItemViewModel Last = null;
        
        /// <summary>
        /// Raises no change notification, so changes after binding are not pushed to the view.
        /// </summary>
        public string Text { get; set; }

        public ThreadSafeCommand SortCommand
        {
            get => this._sortCommand;
            set
            {
                _sortCommand = value;
                OnPropertyChanged(nameof(SortCommand));
            }
        }

        /// <summary>
        /// Fetched from the image cache on each read, not stored.
        /// </summary>
        public ImageSource SortDescImage =>
            ImageSourceCache.GetImageSource("icon_sort_desc");

        public ImageSource SortAscImage =>
            ImageSourceCache.GetImageSource("icon_sort");
        public ImageSource SortImage { get; set; }

        public bool IsDescSort
        {
            get => this._isDescSort;
            set
            {
                _isDescSort = value;
                SortImage = _isDescSort ? SortDescImage : SortAscImage;
                // Only SortImage is announced; IsDescSort itself raises no change notification.
                OnPropertyChanged(nameof(SortImage));
            }
        }

        public bool IsLastSorted
        {
            get => this._isLastSorted;
            set
            {
                this._isLastSorted = value;
                OnPropertyChanged(nameof(IsLastSorted));
            }
        }
        
        public bool IsCollapsedAll
        {
            get => this._isCollapsedAll;
            set
            {
                this._isCollapsedAll = value;
                CollapseAllImage = _isCollapsedAll ? CollapsedAllImage : ExpandedAllImage;
                OnPropertyChanged(nameof(CollapseAllImage));
            }
        }

        public ImageSource CollapseAllImage { get; set; }
        public ImageSource CollapsedAllImage =>
            ImageSourceCache.GetImageSource("icon_collapsed_all");
        public ImageSource ExpandedAllImage =>
            ImageSourceCache.GetImageSource("icon_expanded_all");

        public ThreadSafeCommand CollapseAllCommand
        {
            get => this._collapseAllCommand;
            set
            {
                Last = this;
                _collapseAllCommand = value;
                OnPropertyChanged(nameof(CollapseAllCommand));
            }
        }
    }
}
